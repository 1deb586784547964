/*
 * Holds the game's balance formulas for board density, country limits, food and war. Nearly every
 * country value scales with a land-to-population coefficient. Get_Coef_Land_To_Pop produces that
 * coefficient from the map size, and it is then passed into the Country methods and into
 * Get_Conquer_Land_By_Soldier.
 */
using UnityEngine;

public static class BalanceCalculator
{
    public static class Board
    {
        public static float Get_Coef_Land_To_Pop(Point2Int mapSize) { return Get_Coef_Land_To_Pop(mapSize.row, mapSize.column); }
        /// <summary>
        /// Only the three predefined map sizes are accepted, and any other size throws. Each size
        /// spreads a fixed population target over its cell count, so larger targets give denser
        /// boards.
        /// </summary>
        public static float Get_Coef_Land_To_Pop(int mapSizeRow, int mapSizeColumn) 
        {
            Point2Int size = new Point2Int(mapSizeRow, mapSizeColumn);
            int boardSizeSum = mapSizeRow * mapSizeColumn;

            if (size == Constants.BattleMap.MAP_SMALL)
                return 300f / boardSizeSum;

            if (size == Constants.BattleMap.MAP_MEDIUM)
                return 1500f / boardSizeSum;

            if (size == Constants.BattleMap.MAP_LARGE)
                return 3000f / boardSizeSum;

            throw new System.Exception("wtf " + size);
        }

        /// <summary>
        /// For example, a coefficient of 0.5 gives 1 conquered square per soldier.
        /// </summary>
        public static float Get_Conquer_Land_By_Soldier(float coef_land_to_pop) { return 1f / (2f * coef_land_to_pop); }
    }

    public static class Country
    {
        /// <summary>
        /// A fifth of the maximum population, but never less than 1.
        /// </summary>
        public static short GetStartFarmers(int populationMax) { return Tool.Convert.GetShort(Mathf.Max(1, populationMax / 5)); }
        public static short GetStartFood() { return 0; }
        public static short GetStartSoldiers() { return 0; }

        public static int Get_Cs_Population_Max(CountryResources resources) { return resources.Get_Cs_Farmers_Max() + resources.Get_Cs_Soldiers_Max(); }
        public static int Get_Cs_Population_Max(int cs_land, float coef_land_to_pop) { return (int)((float)cs_land * coef_land_to_pop * 3f); }
        public static int Get_Cs_Soldiers_Max(CountryResources resources, float coef_land_to_pop) { return (int)((float)resources.Get_Cs_Land() * coef_land_to_pop * 2f); }
        /// <summary>
        /// The farmer cap never drops below the reserved farmers, even if land shrinks.
        /// </summary>
        public static int Get_Cs_Farmers_Max(CountryResources resources, float coef_land_to_pop) { return System.Math.Max(resources.Get_Cs_Farmers_Reserved(), (int)((float)resources.Get_Cs_Land() * coef_land_to_pop)); }

        public static int GetFoodMax(CountryResources resources)
        {
            // Shifting left by 3 multiplies by 8, so a population cap of 50 allows 400 food.
            return resources.Get_Cs_Population_Max() << 3;
        }

        public static int Get_Farm_Food(CountryResources resources)
        {
            int workingFarmers = resources.Get_Cs_Farmers();
            // Farmers already being turned into soldiers are subtracted only when that count is
            // positive.
            if (resources.FarmersToSoldiers > 0)
            {
                workingFarmers -= resources.FarmersToSoldiers;
            }
            workingFarmers -= resources.Get_Cs_Farmers_Reserved();
            return Get_Farm_Food(workingFarmers);
        }

        /// <summary>
        /// Each working farmer yields 3 food, for example 10 farmers give 30.
        /// </summary>
        public static int Get_Farm_Food(int workingFarmers)
        {
            return workingFarmers * 3;
        }

        public static int Get_Pop_Consume_Food(CountryResources resources, Point2Int mapSize)
        {
            float allPopulation = 0;

            allPopulation += resources.Cs_Soldiers;
            allPopulation += resources.Get_Cs_Farmers_Free();
            allPopulation += resources.Get_Cs_Farmers_Reserved();
            allPopulation += resources.GetFortsFood();
            
            int boardSizeSum = mapSize.row * mapSize.column;
            // Integer division keeps this at 0 until the land count reaches the number of board
            // cells, so the usual multiplier is 0.7.
            int coef_pop_own_land = resources.Get_Cs_Land() / boardSizeSum;
            
            // For example, 100 consumers on less land than the board size eat 70 food.
            allPopulation *= 0.7f + coef_pop_own_land;

            return Mathf.RoundToInt(allPopulation);
        }

        public static int Get_Pop_Move_Max(CountryResources resources) { return Mathf.Max(1, resources.Get_Cs_Population() / 5); }

        public static int Get_Pop_Gen_Max(CountryResources resources) { return Mathf.Max(1, resources.Get_Cs_Population_Max() / 33); }

        public static int Get_Pop_Gen_Foodneed() { return 3; }

        /// <summary>
        /// Starvation grows with the square root of the shortage, truncated, so a shortage of 10
        /// kills 3.
        /// </summary>
        public static int Get_Pop_Starve(int dearth) { return (int)Mathf.Sqrt(dearth); }
    }

    public static class War
    {
        /// <summary>
        /// At least one square is always conquered. For example, 7 soldiers at 0.4 squares each
        /// round from 2.8 to 3.
        /// </summary>
        public static int ConvertSoldiersToConquerSquares(int aliveSoldiers, float conquer_land_by_soldier)
        {
            return Mathf.Max(1,
                            Mathf.RoundToInt(aliveSoldiers * conquer_land_by_soldier));
        }
    }
}
