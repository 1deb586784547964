/// <summary>
/// Records campaign level completion in Game.Static.Saver: completing stores 1 under the level key,
/// OpenAllLevels marks every listed mission key, and Reset deletes them all and saves to disk.
/// </summary>
public class LevelSystem
{
	public void LevelCompleted(string levelPrefKey)
	{
		Game.Static.Saver.SetInt(levelPrefKey, 1);
	}

	public void Reset()
	{
		Game.Static.Saver.DeleteKeysAndSaveToDisk(Constants.CampaignLevels.MISSION_KEY_LIST.ToArray());
	}

	public void OpenAllLevels()
	{
		var list = Constants.CampaignLevels.MISSION_KEY_LIST;
		for (int i = 0; i < list.Count; i++)
		{
			LevelCompleted(list[i]);
		}		
	}

	public bool HasKey(string levelPrefKey)
	{
		return Game.Static.Saver.HasKey(levelPrefKey);
	}

	public bool IsCorrectKey(string levelPrefKey)
	{
		return Constants.CampaignLevels.MISSION_KEY_LIST.Contains(levelPrefKey);
	}
}
