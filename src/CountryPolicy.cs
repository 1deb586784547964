/*
 * Tracks one country's war and peace relations with other lands and the attack and rebel groups it
 * has committed against them. War and peace declarations are queued in two dictionaries keyed by
 * land id, and each entry holds a DeclareGroup with an icon. ProcessDeclareWar and
 * ProcessDeclarePeace resolve the queues in a batch, and they call the other country's policy so
 * that both sides change together. Attack and rebel groups build up through SetSoldiersToAttack
 * and SetSoldiersToRebel until ProcessAttackResult resolves and clears them. The peace flag and
 * cooldown for each land live in the country data's relationship array, which this class changes
 * in place.
 */
using System.Collections.Generic;


//country policy
public class CountryPolicy
{
    private LandscapeCountryCtrl                    _ownerCountry;
    private LandscapeCountryData                    _data;
    private CountryResources                        _resources;

    /// <summary>
    /// Holds at most one group per defender land id, because SetSoldiersToAttack reuses an existing
    /// group.
    /// </summary>
    private List<WarGroup>                         _warGroupList = new List<WarGroup>();
    private List<RebelGroup>                       _rebelGroupList = new List<RebelGroup>();
    /// <summary>
    /// Pending declarations keyed by target land id; Dictionary.Add throws on a second declaration
    /// against the same land.
    /// </summary>
    private Dictionary<int, DeclareGroup>           _declareWar = new Dictionary<int, DeclareGroup>();
    private Dictionary<int, DeclareGroup>           _declarePeace = new Dictionary<int, DeclareGroup>();


    public
    CountryPolicy( LandscapeCountryCtrl ctrl, LandscapeCountryData data, CountryResources resources )
    {
        // Later methods dereference data and resources without checking them again.
        Tool.DataIntegrity.CheckArgumentNullException( data, null );
        Tool.DataIntegrity.CheckArgumentNullException( resources, null );


        _ownerCountry = ctrl;
        _data = data;
        _resources = resources;
    }


    public void
    DestroyCtrl()
    {
        // After this call every collection is null, so any further call on this policy throws.
        _data = null;
        _resources = null;


        foreach( KeyValuePair<int, DeclareGroup> pair in _declarePeace )
            pair.Value.DestroyIcon();

        _declarePeace = null;


        foreach( KeyValuePair<int, DeclareGroup> pair in _declareWar )
            pair.Value.DestroyIcon();

        _declareWar = null;


        for( int i = 0; i < _warGroupList.Count; ++i )
            _warGroupList[ i ].DestroyCtrl();

        _warGroupList = null;


        for( int i = 0; i < _rebelGroupList.Count; ++i )
            _rebelGroupList[ i ].DestroyCtrl();

        _rebelGroupList = null;
    }


    //DECLARES

    
    public void   //可能会出现假的，实际上没有交战的declare。这种情况会主要发生在别国向我国宣战或要求和平时。
    ProcessDeclareWar()
    {
        // A queued war takes effect only if the target still exists and borders this country;
        // otherwise the declaration is simply dropped.
        foreach( KeyValuePair<int, DeclareGroup> pair in _declareWar )
        {
            int lid = pair.Key;
            LandscapeCountryCtrl country = Game.World.GetCountry( lid, false );
            
            
            if( country != null && _ownerCountry.IsNeighbour( lid ) )
            {
                // Skipped when the target is already at war with us, for example because both
                // sides declared and the target was processed first. Without this check
                // SetRelationship would flag a double state.
                if( !country.Policy.IsRelationWar( _data.Id ) )
                    country.Policy.DoProcessDeclareWar( _data.Id );

                DoWar( lid );
            }


            // The icon is destroyed for every entry, whether it took effect or not.
            pair.Value.DestroyIcon();
        }


        // The queue is cleared after the loop, because removing entries during a foreach over a
        // Dictionary throws.
        _declareWar.Clear();
    }


    public void   //和ProcessDeclareWar类似。
    ProcessDeclarePeace()
    {
        // Peace needs both sides to agree. If A and B both queued peace, A's call here removes B's
        // declaration and sets B to peace, then A follows, and B later finds nothing to process. A
        // one-sided request is discarded without effect.
        foreach( KeyValuePair<int, DeclareGroup> pair in _declarePeace )
        {
            int lid = pair.Key;
            LandscapeCountryCtrl country = Game.World.GetCountry( lid, false );


            if( country != null && _ownerCountry.IsNeighbour( lid ) )
            {
                bool result = country.Policy.DoProcessDeclarePeace( _data.Id );


                if( result )
                    DoPeace( lid );
            }


            pair.Value.DestroyIcon();
        }


        _declarePeace.Clear();
    }


    //PROCESS

    
    public void    //处理交战的结果
    ProcessAttackResult()
    {
        // Each group resolves its attack and is then destroyed; the lists are emptied only after
        // both loops finish.
        for( byte i = 0; i < _warGroupList.Count; ++i )
        {
            _warGroupList[ i ].ProcessAttackResult();
            _warGroupList[ i ].DestroyCtrl();
        }


        for( byte i = 0; i < _rebelGroupList.Count; ++i )
        {
            _rebelGroupList[ i ].ProcessAttackResult();
            _rebelGroupList[ i ].DestroyCtrl();
        }
        

        _resources.ProcessAttackResultDone();
        // Once every group has resolved, the resources must report no soldiers still committed to
        // attacks.
        Tool.DataIntegrity.CheckZeroInt( _resources.SoldiersToAttack, null );


        _warGroupList.Clear();
        _rebelGroupList.Clear();
    }


    //WAR

    
    public bool
    IsRelationWar( int lid )
    {
        // There are only two states: war is the absence of peace.
        return !IsRelationPeace( lid );
    }


    public bool
    IsDeclareWar( int lid )
    {
        return _declareWar.ContainsKey( lid );
    }


    public bool
    CanDeclareWar( int lid )
    {
        // A declaration is allowed only while at peace and after the cooldown has counted down to
        // zero.
        return IsRelationPeace( lid ) && GetRelationshipData( lid ).Cooldown == 0;
    }


    public void
    AddDeclareWar( int landId, GridPoint2 pivot, bool ignoreCooldown = false )
    {
        if( IsRelationWar( landId ) )
            LogUtils.Wtf( "war already" );

        if( IsDeclareWar( landId ) )
            LogUtils.Wtf( "double war request" );

        if( GetWarGroup( landId ) != null )
            LogUtils.Wtf( "inner state: war group exist" );


        // Unless ignoreCooldown is set, the cooldown must already be zero, and SetCooldown then
        // restarts it.
        if( !ignoreCooldown )
        {
            Tool.DataIntegrity.CheckZeroInt( GetRelationshipData( landId ).Cooldown, null );
            SetCooldown( landId );
        }


        _declareWar.Add( landId, new DeclareGroup( _data.Id, landId, pivot, DeclareType.War ) );
    }


    public void
    RemoveDeclareWar( int lid )
    {
        // A missing entry is logged, and then the indexer throws KeyNotFoundException.
        if( !IsDeclareWar( lid ) )
            LogUtils.Wtf( string.Empty );


        _declareWar[ lid ].DestroyIcon();
        _declareWar.Remove( lid );
    }


    public DeclareGroup
    GetDeclareWarGroup( int lid )
    {
        // Returns null when no war declaration is pending for this land.
        return !_declareWar.ContainsKey( lid ) ? null : _declareWar[ lid ];
    }


    //PEACE


    public bool
    IsRelationPeace( int lid )
    {
        return GetRelationshipData( lid ).Peace;
    }


    public bool
    IsDeclarePeace( int lid )
    {
        return _declarePeace.ContainsKey( lid );
    }


    public bool
    CanDeclarePeace( int lid )
    {
        // Mirrors CanDeclareWar: the two lands must be at war and the cooldown must have run out.
        return IsRelationWar( lid ) && GetRelationshipData( lid ).Cooldown == 0;
    }


    public void
    AddDeclarePeace( int lid, GridPoint2 pivot, bool ignoreCooldown = false )
    {
        if( IsRelationPeace( lid ) )
            LogUtils.Wtf( "paece already" );

        if( IsDeclarePeace( lid ) )
            LogUtils.Wtf( "double peace request" );


        if( !ignoreCooldown )
        {
            Tool.DataIntegrity.CheckZeroInt( GetRelationshipData( lid ).Cooldown, null );
            SetCooldown( lid );
        }


        _declarePeace.Add( lid, new DeclareGroup( _data.Id, lid, pivot, DeclareType.Peace ) );
        // Declaring peace also disbands any attack group aimed at that land.
        DestroyWarGroup( lid );
    }


    public void
    RemoveDeclarePeace( int lid )
    {
        if( !IsDeclarePeace( lid ) )
            LogUtils.Wtf( string.Empty );

        _declarePeace[ lid ].DestroyIcon();
        _declarePeace.Remove( lid );
    }


    public DeclareGroup
    GetDeclarePeaceGroup( int lid )
    {
        return !_declarePeace.ContainsKey( lid ) ? null : _declarePeace[ lid ];
    }


    //WAR GROUP


    public int
    GetSoldiersToAttack( int lid )
    {
        WarGroup warGrp = GetWarGroup( lid );

        // Returns 0 when no group targets the land.
        return warGrp != null ? warGrp.TotalSoldierCount : 0;
    }


    public WarGroup[]
    GetWarGroups()
    {
        // Callers get a copy, so they cannot change the internal list.
        return _warGroupList.ToArray();
    }


    public WarGroup
    GetWarGroup( int lid )
    {
        // A linear search that returns the first group whose defender matches.
        for( byte i = 0; i < _warGroupList.Count; ++i )
        {
            if( _warGroupList[ i ].DefenderLandId == lid )
                return _warGroupList[ i ];
        }


        return null;
    }


    public RebelGroup
    GetRebelGroup( int lid )
    {
        for( byte i = 0; i < _rebelGroupList.Count; ++i )
        {
            if( _rebelGroupList[ i ].DefenderLandId == lid )
                return _rebelGroupList[ i ];
        }


        return null;
    }


    public bool
    AttackExists( int lid )
    {
        return GetWarGroup( lid ) != null ? true : false;
    }


    public bool
    RebelExists( int lid )
    {
        return GetRebelGroup( lid ) != null ? true : false;
    }


    public int
    GetInWarAndDeclareCount()
    {
        int cnt = 0;


        // Counts lands currently at war plus pending war declarations. For example, 2 lands at war
        // and 1 queued declaration give 3. AddDeclareWar requires peace, so a land is normally not
        // counted twice.
        for( int i = 0; i < _data.RelationshipArray.Length; ++i )
        {
            if( !_data.RelationshipArray[ i ].Peace )
                ++cnt;
        }

        cnt += _declareWar.Keys.Count;
        return cnt;
    }


    public void
    SetSoldiersToAttack( int lid, int value, GridPoint2 pivot )
    {
        // A value of zero disbands the group. Any other value creates the group on first use, and
        // pivot is used only then; after that the value overwrites the soldier count and the icon.
        if( value == 0 ) 
        {
            DestroyWarGroup( lid ); 
            return; 
        }


        WarGroup warGrp = GetWarGroup( lid );


        if( warGrp == null )
        {
            warGrp = new WarGroup( _data.Id, lid, pivot );
            _warGroupList.Add( warGrp );
        }


        warGrp.SetSoldiers( value );
        warGrp.SetAttackIcon( value );
    }


    public void
    SetSoldiersToRebel( int lid, int value, GridPoint2 pivot )
    {
        if( value == 0 ) 
        {
            DestroyRebelGroup( lid ); 
            return; 
        }


        RebelGroup group = GetRebelGroup( lid );


        if( group == null )
        {
            group = new RebelGroup( _data.Id, lid, pivot );
            _rebelGroupList.Add( group );
        }


        group.SetSoldiers( value );
        group.SetAttackIcon( value );
    }


    //RELATIONSHIP


    private CountryRelationshipData
    GetRelationshipData( int lid )
    {
        // Every land this country refers to must have an entry; an unknown id throws.
        for( int i = 0; i < _data.RelationshipArray.Length; ++i )
        {
            if( _data.RelationshipArray[ i ].LandId == lid )
                return _data.RelationshipArray[ i ];
        }


        throw new System.Exception( "wtf " + _data + " " + lid );
    }

    
    private void
    SetRelationship( int lid, bool peace )
    {
        CountryRelationshipData relationship = GetRelationshipData( lid );


        // Setting the same state twice is logged but still assigned.
        if( relationship.Peace == peace ) //不应该有这种情况
            LogUtils.Wtf( "double peace" );


        relationship.Peace = peace;
    }


    //WAR GROUP


    private void
    DestroyWarGroup( int lid )
    {
        WarGroup warGrp = GetWarGroup( lid );


        if( warGrp == null )
            return;


        // The group's soldiers are zeroed, then it is destroyed and removed from the list.
        warGrp.SetSoldiers( 0 );
        warGrp.DestroyCtrl();
        _warGroupList.Remove( warGrp );
    }


    private void
    DestroyRebelGroup( int lid )
    {
        RebelGroup rebGrp = GetRebelGroup( lid );


        if( rebGrp == null )
            return;


        rebGrp.SetSoldiers( 0 );
        rebGrp.DestroyCtrl();
        _rebelGroupList.Remove( rebGrp );
    }


    //COOLDOWN


    private void
    SetCooldown( int lid )
    {
        // The cooldown is set only when a player exists and this country is not the player's, so
        // the player's own declarations never start a cooldown.
        if( Game.World.Player == null || Game.World.Player.LandId == _data.Id )
            return;


        // The counter must get back to zero before CanDeclareWar or CanDeclarePeace allow another
        // declaration.
        GetRelationshipData( lid ).Cooldown = 5;
    }


    //二级操作

    
    private void
    DoProcessDeclareWar( int lid )
    {
        // Runs on the target's policy at the declarer's request. It switches this side to war and
        // discards this side's own pending war declaration against the declarer, which no longer
        // has a purpose.
        if( IsRelationWar( lid ) )
            LogUtils.Wtf( null );

        if( GetWarGroup( lid ) != null )
            LogUtils.Wtf( null );


        DoWar( lid );
        

        if( !_declareWar.ContainsKey( lid ) )
            return;

        _declareWar[ lid ].DestroyIcon();

        if( !_declareWar.Remove( lid ) )
            LogUtils.Wtf( null );
    }


    private void
    DoWar( int lid )
    {
        SetRelationship( lid, false );


        // Borders are redrawn only when a player exists.
        if( Game.World.Player != null )
            Game.MapDrawer.Border.DrawDottedLineOfRed( _data.Id, lid );
    }


    private bool
    DoProcessDeclarePeace( int lid )
    {
        if( IsRelationPeace( lid ) )
            LogUtils.Wtf( null );

        if( GetWarGroup( lid ) != null )
            LogUtils.Wtf( null );


        // Without our own pending peace request toward lid, nothing changes and false tells the
        // caller to stay at war.
        if( !_declarePeace.ContainsKey( lid ) )
            return false;


        _declarePeace[ lid ].DestroyIcon();


        if( !_declarePeace.Remove( lid ) )
            LogUtils.Wtf( null );


        DoPeace( lid );
        return true;
    }


    private void
    DoPeace( int lid )
    {
        SetRelationship( lid, true );


        if( Game.World.Player != null )
            Game.MapDrawer.Border.DrawDottedLineOfBlack( _data.Id, lid );
    }
}
