/*
 * Builds, recolours and tears down the map's border graphics: a spline and a row of dashes between
 * two neighbouring lands, and a spline plus a glow strip along water. Country and water borders
 * are kept in two lists of records, each holding a pair of land ids, the sorted Line arrays and
 * the pooled Transforms made from them; lookups match a pair in either order. A refresh asks the
 * world for a land's neighbours, sorts the border cells of each pair into lines and hands them to
 * a creator delegate, which rebuilds an existing record or adds a new one. Country work is skipped
 * while ShowBorderCountries is off, water work while ShowBorderWater is off.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapDrawerBorder {
    ////////////////////////////////////////
    // Экземпляр
    ////////////////////////////////////////
    private MapDrawerBorder() {
        // The three dash sprites are loaded once and later swapped onto dash Images; a missing
        // texture is reported by CheckNotNull here, at construction, rather than at the first
        // recolour.
        this._spriteDottedLineBlack = Resources.Load<Sprite>("Textures/border_black");
        this._spriteDottedLineGreen = Resources.Load<Sprite>("Textures/border_green");
        this._spriteDottedLineRed = Resources.Load<Sprite>("Textures/border_red");

        Tool.DataIntegrity.CheckNotNull(this._spriteDottedLineBlack);
        Tool.DataIntegrity.CheckNotNull(this._spriteDottedLineGreen);
        Tool.DataIntegrity.CheckNotNull(this._spriteDottedLineRed);
    }

    public static MapDrawerBorder CreateInstance() {
        return new MapDrawerBorder();
    }
    /// <summary> Вызывается извне </summary>
    public void DestroySystem() {
        // Empties both record lists, returning every spline, dash and glow object to
        // GameObjectPool.
        this.DestroyBorderCountries();
        this.DestroyBorderWater();
    }

    public void CreateBorderCountries() {
        if (!Game.Static.Settings.ShowBorderCountries) {
            return;
        }

        // A second create would leave the old objects in the scene, so existing records are logged
        // and destroyed first.
        if (this._bordersCountries.Count != 0) {
            LogUtils.LogWarning("Borders of the country was created");
            this.DestroyBorderCountries();
        }
        // Each country rebuilds its borders with every neighbour, so a shared pair is built twice:
        // the second call finds the record in either order, pools the first objects and rebuilds
        // them.
        this.RefreshBorderCountries(Game.World.CountryCtrls);

        // Every rebuilt record has IsWar false and black or green dashes, so this pass is needed
        // to turn pairs at war red.
        this.RefreshDottedLineOfAttack();
    }
    public void RefreshBorderCountries(params LandscapeCountryCtrl[] countries) {
        if (!Game.Static.Settings.ShowBorderCountries) {
            return;
        }

        for (int i = 0; i < countries.Length; i++) {
            this.RefreshBorderCountry(countries[i].LandId);
        }
    }
    public void RefreshBorderCountry(int csid) {
        if (!Game.Static.Settings.ShowBorderCountries) {
            return;
        }

        // The index advances only when a record is kept, because destroying removes it from the
        // list and the next record slides into index i. This pass checks every stored pair, not
        // just those with csid, before the borders of csid are rebuilt.
        for (int i = 0; i < this._bordersCountries.Count; ) {
            // The neighbour test is asked of the Csid1 side of the pair.
            var country = Game.World.GetCountry(this._bordersCountries[i].Csid1);
            if (!country.IsNeighbour(this._bordersCountries[i].Csid2)) {
                this.DestroyBorderCountries(this._bordersCountries[i].Csid1, this._bordersCountries[i].Csid2);
                continue;
            }

            i += 1;
        }

        // CreateBorderCountry is the creator, so water pairs found among the neighbours are
        // skipped there.
        this.RefreshBorderInner(csid, this.CreateBorderCountry);
    }
    public void DestroyBorderCountries(int csid1, int csid2) {
        BorderCountries border = this.GetBorderCountries(csid1, csid2);

        if (border != null) {
            this.DestroyBorderCountries(border);
        }
    }

    public void RefreshDottedLineOfAttack() {
        if (!Game.Static.Settings.ShowBorderCountries) {
            return;
        }
        for (int i = 0; i < this._bordersCountries.Count; i++) {
            var border = this._bordersCountries[i];
            {
                // Удалить границы связанны с водой
                if (Game.World.IsWaterLandId(border.Csid1) || Game.World.IsWaterLandId(border.Csid2)) {
                    this.DestroyBorderCountries(border);
                    continue;
                }
            }

            {
                var country = Game.World.GetCountry(border.Csid1);

                // War is read from the Csid1 country's policy. A pair already flagged is left
                // alone so its sprites aren't reassigned.
                if (country.Policy.IsRelationWar(border.Csid2)) {
                    if (border.IsWar) { continue; }

                    border.IsWar = true;
                    this.DrawDottedLineOfRed(border);
                } else if (border.IsWar) {
                    border.IsWar = false;
                    bool isPlayer = Game.World.Player != null && (Game.World.Player.LandId == border.Csid1 || Game.World.Player.LandId == border.Csid2);
                    this.DrawDottedLineOfBlack(border, isPlayer);
                }
            }
        }
    }
    public void DrawDottedLineOfRed(int csid1, int csid2) {
        if (!Game.Static.Settings.ShowBorderCountries) {
            return;
        }

        var border = this.GetBorderCountries(csid1, csid2);
        // A pair with no stored border is logged and has no dots to recolour.
        if (border == null) { LogUtils.Wtf($"csid1={csid1} csid2={csid2}"); return; }
        // The IsWar flag makes repeated red requests do nothing.
        if (border.IsWar) { return; }

        border.IsWar = true;
        this.DrawDottedLineOfRed(border);
    }
    public void DrawDottedLineOfBlack(int csid1, int csid2) {
        if (!Game.Static.Settings.ShowBorderCountries) {
            return;
        }

        var border = this.GetBorderCountries(csid1, csid2);
        if (border == null) { LogUtils.Wtf($"csid1={csid1} csid2={csid2}"); return; }
        // Only a border flagged as at war is turned back; its colour depends on whether the player
        // owns either side.
        if (!border.IsWar) { return; }

        border.IsWar = false;
        bool isPlayer = Game.World.Player != null && (Game.World.Player.LandId == csid1 || Game.World.Player.LandId == csid2);
        this.DrawDottedLineOfBlack(border, isPlayer);
    }
    /// <summary>
    /// Recolours every stored border touching csid without reading or changing IsWar.
    /// </summary>
    public void ForceDrawDottedLineOnBlack(int csid) {
        if (!Game.Static.Settings.ShowBorderCountries) {
            return;
        }
        // The list comes from ListPool and is pushed back once the recolour is done.
        var borders = this.GetBorderCountriesList(csid);
        this.ForceDrawDottedLineOfBlack(borders, false);
        Game.Static.ListPool.Push(ref borders);
    }
    public void ForceDrawDottedLineOnPlayer(int csid) {
        if (!Game.Static.Settings.ShowBorderCountries) {
            return;
        }
        var borders = this.GetBorderCountriesList(csid);
        // Passing true selects the green sprite for every border of csid.
        this.ForceDrawDottedLineOfBlack(borders, true);
        Game.Static.ListPool.Push(ref borders);
    }

    public void CreateBorderWater() {
        if (!Game.Static.Settings.ShowBorderWater) {
            return;
        }

        if (this._bordersWater.Count != 0) {
            LogUtils.LogWarning("Borders of the water was created");
            this.DestroyBorderWater();
        }

        // воды на карте может не быть (она может быть удалена editorom)
        if (Game.World.LandscapeWaterCtrl != null) {
            // Water–land pairs are built here, with CreateBorderWater as the creator, and not as
            // country borders.
            this.RefreshBorderWater(Game.World.LandscapeWaterCtrl.LandId);
        }
    }
    public void RefreshBorderWater(int csid) {
        if (!Game.Static.Settings.ShowBorderWater) {
            return;
        }
        this.RefreshBorderInner(csid, this.CreateBorderWater);
    }

    ////////////////////////////////////////
    // DESTROY
    ////////////////////////////////////////
    private void DestroyBorderCountries() {
        // Removing from the end: each call takes the record off the list, so the loop ends when
        // the list is empty, which CheckNegative then checks.
        while (0 < this._bordersCountries.Count) {
            this.DestroyBorderCountries(this._bordersCountries[this._bordersCountries.Count - 1]);
        }
        Tool.DataIntegrity.CheckNegative(this._bordersCountries.Count);
    }
    private void DestroyBorderCountries(BorderCountries borderCountries) {
        this.DestroyLine(borderCountries.SplineTransforms);
        this.DestroyLine(borderCountries.DottedLineTransforms);

        // Remove returns false when the record is not in the list; that is logged, but its objects
        // have already gone back to the pool.
        if (!this._bordersCountries.Remove(borderCountries)) { LogUtils.Wtf(); }
    }

    private void DestroyBorderWater() {
        while (0 < this._bordersWater.Count) {
            this.DestroyBorderWater(this._bordersWater[this._bordersWater.Count - 1]);
        }
        Tool.DataIntegrity.CheckNegative(this._bordersWater.Count);
    }
    private void DestroyBorderWater(BorderWater borderWater) {
        this.DestroyLine(borderWater.SplineTransforms);
        this.DestroyLine(borderWater.GlowTransforms);

        if (!this._bordersWater.Remove(borderWater)) { LogUtils.Wtf(); }
    }

    /// <summary>
    /// Pushes each object back to the pool but leaves the array untouched, so the record still
    /// holds those Transforms until it is rebuilt or removed.
    /// </summary>
    private void DestroyLine(IList<Transform> lineTransformList) {
        for (int i = 0; i < lineTransformList.Count; i++) {
            Game.Static.GameObjectPool.Push(lineTransformList[i].gameObject);
        }
    }

    private void CreateBorderCountry(int csid, int neighbourCsid, Line[] borderLines) {
        if (Game.World.IsWaterLandId(csid) || Game.World.IsWaterLandId(neighbourCsid)) {
            // это границы воды с землей могут быть созданы только при рефреше водной границы, разработчк пусть больше не вызывате рефреш для пары
            return;
        }

        // A stored pair keeps its record: old objects are pooled, lines replaced, and IsWar reset
        // because the new dashes are drawn black or green.
        var border = this.GetBorderCountries(csid, neighbourCsid);
        if (border != null) {
            this.DestroyLine(border.SplineTransforms);
            this.DestroyLine(border.DottedLineTransforms);

            border.Lines = borderLines;
            border.IsWar = false;
        } else {
            border = new BorderCountries { Csid1 = csid, Csid2 = neighbourCsid, Lines = borderLines };
            this._bordersCountries.Add(border);
        }

        // Костыль для иерархии
        string namePrefix = "cs_" + csid + "_" + neighbourCsid;

        this.CreateBorderSpline(border.Lines, out border.SplineTransforms, "Prefabs/BorderSplineCountry", namePrefix);

        // A border touching the player's land gets green dashes, any other gets black.
        bool isPlayer = Game.World.Player != null && (Game.World.Player.LandId == csid || Game.World.Player.LandId == neighbourCsid);

        var spriteDottedLine = isPlayer ? this._spriteDottedLineGreen : this._spriteDottedLineBlack;
        this.CreateDottedLine(border, "Prefabs/BorderDottedLine", spriteDottedLine);
        // Both the splines and the dashes are registered with the world-space canvas.
        Game.CanvasWorldSpace.AddBorder(border.SplineTransforms);
        Game.CanvasWorldSpace.AddBorder(border.DottedLineTransforms);
    }
    /// <summary>
    /// Same reuse-or-add pattern as the country creator, with a glow strip instead of dashes and no
    /// war state.
    /// </summary>
    private void CreateBorderWater(int csid, int neighbourCsid, Line[] borderLines) {
        BorderWater border = this.GetBorderWater(csid, neighbourCsid);
        if (border != null) {
            // Both the spline and the glow objects of the previous build go back to the pool.
            this.DestroyLine(border.SplineTransforms);
            this.DestroyLine(border.GlowTransforms);

            border.Lines = borderLines;
        } else {
            border = new BorderWater { Csid1 = csid, Csid2 = neighbourCsid, Lines = borderLines };
            this._bordersWater.Add(border);
        }

        {
            // For lands 0 and 5 the spline objects get "ws_0_5" and the glow objects "wg_0_5".
            string namePrefix = "ws_" + csid + "_" + neighbourCsid;
            this.CreateBorderSpline(border.Lines, out border.SplineTransforms, "Prefabs/BorderSplineWater", namePrefix);
        }
        {
            string namePrefix = "wg_" + csid + "_" + neighbourCsid;
            this.CreateBorderSpline(border.Lines, out border.GlowTransforms, "Prefabs/BorderWaterGlow", namePrefix);
        }
        Game.CanvasWorldSpace.AddBorder(border.GlowTransforms);
        Game.CanvasWorldSpace.AddBorder(border.SplineTransforms);
    }

    /// <summary>
    /// One pooled object per Line, placed at z -30; a closed line gets a loop outline and an open
    /// one a free outline, and an empty name keeps the object's current name.
    /// </summary>
    private void CreateBorderSpline(IList<Line> lines, out Transform[] splineTransforms, string prefabPath, string name = "") {
        var splineTransformList = new List<Transform>();

        for (int i = 0; i < lines.Count; i++) {
            Line borderLine = lines[i];
            // prefab
            GameObject prefab = Resources.Load<GameObject>(prefabPath);
            GameObject spline = Game.Static.GameObjectPool.Pop(prefab, new Vector3(0, 0, -30f), default(Quaternion));

            // Невидимо используется вместо порядка рендеринга. 
            // Изменение порядка рендериинга сказывается на производительности, так как команда batching будет работать с трудом.
            var geometry = spline.GetComponent<BorderSpline>();
            Tool.DataIntegrity.CheckNotNull(geometry);
            if (!borderLine.IsCircle) {
                geometry.ChangeOutlineToFree();
            } else {
                geometry.ChangeOutlineToLoop();
            }
            // The mesh is built from a copy of the line's cells.
            geometry.UpdateBorderMesh(borderLine.Cells.ToArray());

            geometry.CachedTransform.name = name.Length != 0 ? name : geometry.CachedTransform.name;

            splineTransformList.Add(geometry.CachedTransform);
        }

        splineTransforms = splineTransformList.ToArray();
    }
    private void CreateDottedLine(BorderDottedLine borderDottedLine, string prefabPath, Sprite spriteDottedLine) {
        var dottedLineTransformList = new List<Transform>();
        var dottedLineImageList = new List<Image>();

        for (int i = 0; i < borderDottedLine.Lines.Length; i++) {
            Line borderLine = borderDottedLine.Lines[i];

            // One dash on every odd cell, from index 1 up to Count - 2: with 6 cells dashes go on
            // cells 1 and 3; with 3 cells only on cell 1; with fewer than 3 none.
            for (int j = 1; j < borderLine.Cells.Count - 1; j += 2) {
                // prefab
                GameObject prefab = Resources.Load<GameObject>(prefabPath);
                GameObject dottedLineObject = Game.Static.GameObjectPool.Pop(prefab, (Vector3)borderLine.Cells[j], default(Quaternion));

                Transform dottedLineTransform = dottedLineObject.transform;
                // set rotation
                dottedLineTransform.rotation = Quaternion.LookRotation(Vector3.forward, (Vector3)(borderLine.Cells[j - 1] - borderLine.Cells[j + 1]));
                // Pushes the dash 32 units toward -z from its cell, in front of the splines at
                // -30.
                dottedLineTransform.position += Vector3.forward * -32f;
                dottedLineTransformList.Add(dottedLineTransform);

                // Обработка отрисовки штриховки
                Image dottedLineImage = dottedLineObject.GetComponent<Image>();
                Tool.DataIntegrity.CheckNotNull(dottedLineImage);
                dottedLineImage.sprite = spriteDottedLine;
                dottedLineImageList.Add(dottedLineImage);
            }
        }

        // Transforms and Images are kept in the same order; the Images are what DrawDottedLine
        // recolours.
        borderDottedLine.DottedLineTransforms = dottedLineTransformList.ToArray();
        borderDottedLine.DottedLineImages = dottedLineImageList.ToArray();
    }
    private void DrawDottedLineOfRed(BorderDottedLine border) {
        this.DrawDottedLine(border, this._spriteDottedLineRed);
    }
    private void DrawDottedLineOfBlack(BorderDottedLine border, bool isPlayer) {
        this.DrawDottedLine(border, isPlayer ? this._spriteDottedLineGreen : this._spriteDottedLineBlack);
    }
    private void DrawDottedLine(BorderDottedLine border, Sprite spriteDottedLine) {
        // Recolouring swaps sprites on the existing Images and creates no objects.
        for (int i = 0; i < border.DottedLineImages.Length; i++) {
            border.DottedLineImages[i].sprite = spriteDottedLine;
        }
    }

    private void ForceDrawDottedLineOfBlack(IList<BorderCountries> borders, bool isPlayer) {
        for (int i = 0; i < borders.Count; i++) {
            this.DrawDottedLineOfBlack(borders[i], isPlayer);
        }
    }

    private void RefreshBorderInner(int landId, DelegateCreator delegateCreator) {
        // Each neighbour of landId becomes one pair passed, with its sorted lines, to the creator.
        int[] neighbourCsidArray = Game.World.GetNeighbourCountryLandIdArray(landId);
        for (int i = 0; i < neighbourCsidArray.Length; i++) {
            int neighbourCsid = neighbourCsidArray[i];

            Line[] borderLines = this.GetSortBorderLines(landId, neighbourCsid);

            delegateCreator(landId, neighbourCsid, borderLines);
        }
    }
    private Line[] GetSortBorderLines(int masterLandId, int neighbourLandId) {
        // Both sides' border cell lists are fetched and merged by GetSortBorder into ordered
        // lines; a line with fewer than two cells is logged but still returned.
        var borderList1 = Game.World.GetLandCtrl(masterLandId).GetBorderList(neighbourLandId);
        var borderList2 = Game.World.GetLandCtrl(neighbourLandId).GetBorderList(masterLandId);

        var ret = AlgorithmBeetle.Instance.GetSortBorder(borderList1, masterLandId, borderList2, neighbourLandId);

        // проверка
        for (int i = 0; i < ret.Length; i++) {
            if (ret[i].Cells.Count < 2) {
                LogUtils.LogError("borderLines.cells.Count < 2");
            }
        }

        return ret;
    }

    private BorderCountries GetBorderCountries(int csid1, int csid2) {
        for (int i = 0; i < this._bordersCountries.Count; i++) {
            // The pair is matched in either order, so (3, 7) finds a record stored as (7, 3).
            if ((this._bordersCountries[i].Csid1 == csid1 && this._bordersCountries[i].Csid2 == csid2)
                || (this._bordersCountries[i].Csid1 == csid2 && this._bordersCountries[i].Csid2 == csid1)) {
                return this._bordersCountries[i];
            }
        }
        return null;
    }
    private List<BorderCountries> GetBorderCountriesList(int csid) {
        // The caller owns the returned list and must push it back to ListPool.
        var list = Game.Static.ListPool.Pop<BorderCountries>();
        for (int i = 0; i < this._bordersCountries.Count; i++) {
            var borderCountry = this._bordersCountries[i];
            if (borderCountry.Csid1 == csid || borderCountry.Csid2 == csid) {
                list.Add(borderCountry);
            }
        }
        return list;
    }
    private BorderWater GetBorderWater(int csid1, int csid2) {
        for (int i = 0; i < this._bordersWater.Count; i++) {
            if ((this._bordersWater[i].Csid1 == csid1 && this._bordersWater[i].Csid2 == csid2)
                || (this._bordersWater[i].Csid1 == csid2 && this._bordersWater[i].Csid2 == csid1)) {
                return this._bordersWater[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Shared signature of CreateBorderCountry and CreateBorderWater, letting RefreshBorderInner
    /// serve both.
    /// </summary>
    private delegate void DelegateCreator(int csid, int neighbourCsid, Line[] borderLines);

    ////////////////////////////////////////
    // data
    ////////////////////////////////////////
    private readonly Sprite _spriteDottedLineBlack;
    private readonly Sprite _spriteDottedLineGreen;
    private readonly Sprite _spriteDottedLineRed;

    /// <summary>
    /// At most one record per unordered pair is kept, since creators look up either order before
    /// adding.
    /// </summary>
    private readonly List<BorderCountries> _bordersCountries = new List<BorderCountries>();
    private readonly List<BorderWater> _bordersWater = new List<BorderWater>();
}
