/*
 * Runs a level's triggers, where each trigger is a condition, an action, a repeat flag and a game
 * phase held at the same index in four parallel lists. LoadFromModel builds controllers from a
 * TriggerSystemData, and TickHandler is an iterator that checks each trigger whose phase matches
 * the current state. It runs the action of each trigger whose condition is done and waits until
 * that action stops working. RemoveTrigger then drops a fired one-shot trigger from both the lists
 * and the Data arrays, so the data keeps only the triggers that remain.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class TriggerSystemCtrl
{
    /// <summary>
    /// These four lists are parallel, so index i in each one describes the same trigger, and any
    /// removal must hit all four.
    /// </summary>
    private List<TriggerConditionCtrl> _conditions;
    private List<TriggerActionCtrl> _actions;
    private List<bool> _repeats;
    private List<GameStates> _phases;
    private bool _allConditionsDone;
    private bool _allActionsDone;

    private TriggerSystemCtrl()
    {
    }

    public TriggerSystemData Data { get; private set; }
    public bool Work { get; private set; }

    /// <summary>
    /// Work is true while this iterator runs. The loop ends early, with Work cleared, once the game
    /// state differs from thisStates.
    /// </summary>
    public IEnumerator TickHandler(GameStates thisStates)
    {
        Work = true;
        var index = 0;
        while (index < _conditions.Count)
        {
            // This is checked on every pass, including after waiting on an action, so a state
            // change during a long action stops the remaining triggers.
            if (thisStates != Game.Fsm.State)
                break;
            if (thisStates == _phases[index])
            {
                _conditions[index].ConditionHandler();
                if (_conditions[index].IsDone)
                {
                    _actions[index].ActionHandler();
                    // Yields null on each step while the action reports Work, so the caller
                    // resumes the iterator until the action is done.
                    while (_actions[index].Work)
                        yield return null;
                    // Reads Data.Repeats rather than _repeats. RemoveTrigger shrinks both at the
                    // same index, so they stay aligned.
                    if (!Data.Repeats[index])
                    {
                        RemoveTrigger(index);
                        // The index is not advanced, because the next trigger has shifted into
                        // this slot. For example, with triggers 0, 1 and 2, removing 1 moves the
                        // old 2 to index 1, which is checked next.
                        continue;
                    }
                }
            }
            index++;
        }
        Work = false;
    }
    
    public void CheckTriggers()
    {
        // A count mismatch is only logged, and checking goes on. Phases are not part of this
        // comparison.
        if (_conditions.Count != _actions.Count || _actions.Count != _repeats.Count)
            LogUtils.Wtf(string.Concat("conditions=", _conditions.Count, " actions=", _actions.Count, " repeats=", _repeats.Count));

        for (int i = 0; i < _conditions.Count; i++)
            _conditions[i].Check();
        for (int j = 0; j < _actions.Count; j++)
            _actions[j].Check();
    }

    /// <summary>
    /// The constructor is private, so this is the only way to get an instance.
    /// </summary>
    public static TriggerSystemCtrl CreateInstance()
    {
        return new TriggerSystemCtrl();
    }

    /// <summary>
    /// Throws if data is already loaded. DestroySystem clears only Data, so a TickHandler still
    /// waiting on an action can read the lists; they are cleared here, so the same instance can load again.
    /// </summary>
    public void LoadFromModel(TriggerSystemData systemDataToLoad)
    {
        if (systemDataToLoad == null) throw new ArgumentNullException("systemDataToLoad");
        CheckNoData();
        Data = systemDataToLoad;
        _conditions = null;
        _actions = null;
        _repeats = null;
        _phases = null;
        // The lists were set to null just above because each Create step throws if its list is
        // already set.
        CreateTriggers();
    }

    public void DestroySystem()
    {
        CheckDataExist();
        Data = null;
    }

    public override string ToString()
    {
        return GetDebugNameInQuotes();
    }

    public string GetDebugName()
    {
        // The hash code tells instances apart in the exception messages below.
        return string.Concat(GetType(), " hash=", GetHashCode());
    }

    public string GetDebugNameInQuotes()
    {
        return "'" + GetDebugName() + "'";
    }

    private void CreateTriggers()
    {
        CreateCondition();
        CreateActions();
        CreateRepeats();
        CreatePhases();
    }

    private void CreateCondition()
    {
        if (_conditions != null) throw new Exception(GetDebugNameInQuotes() + " condition list isn't null");
        if (Data.ConditionModels == null)
        {
            _conditions = new List<TriggerConditionCtrl>();
            return;
        }
        _conditions = new List<TriggerConditionCtrl>(Data.ConditionModels.Length);
        for (int index = 0; index < Data.ConditionModels.Length; ++index)
        {
            // Null models are skipped, so this list is shorter than Data.ConditionModels by the
            // number of nulls, while repeats and phases copy every entry.
            if (Data.ConditionModels[index] != null)
                _conditions.Add(TriggerConditionCtrlFactory.Create(Data.ConditionModels[index]));
        }
    }

    private void CreateActions()
    {
        if (_actions != null) throw new Exception(GetDebugNameInQuotes() + " action list isn't null");
        if (Data.ActionModels == null)
        {
            _actions = new List<TriggerActionCtrl>();
            return;
        }
        _actions = new List<TriggerActionCtrl>(Data.ActionModels.Length);
        for (int index = 0; index < Data.ActionModels.Length; ++index)
        {
            if (Data.ActionModels[index] != null)
                _actions.Add(TriggerActionCtrlFactory.Create(Data.ActionModels[index]));
        }
    }

    private void CreateRepeats()
    {
        if (_repeats != null) throw new Exception(GetDebugNameInQuotes() + " repeat list isn't null");
        // Each of the four arrays may be null on its own. A null array gives an empty list.
        if (Data.Repeats == null)
        {
            _repeats = new List<bool>();
            return;
        }
        _repeats = new List<bool>(Data.Repeats.Length);
        // The flags are copied one by one, so _repeats is a separate list, and RemoveTrigger must
        // update Data.Repeats as well.
        for (int index = 0; index < Data.Repeats.Length; ++index)
            _repeats.Add(Data.Repeats[index]);
    }

    private void CreatePhases()
    {
        if (_phases != null) throw new Exception(GetDebugNameInQuotes() + " phase list isn't null");
        if (Data.Phases == null)
        {
            _phases = new List<GameStates>();
            return;
        }
        _phases = new List<GameStates>(Data.Phases.Length);
        for (int index = 0; index < Data.Phases.Length; ++index)
            _phases.Add(Data.Phases[index]);
    }

    private void CheckNoData()
    {
        if (Data != null) throw new Exception(GetDebugNameInQuotes() + " data isn't null");
    }

    private void CheckDataExist()
    {
        if (Data == null) throw new Exception(GetDebugNameInQuotes() + " data is null");
    }

    /// <summary>
    /// Removes one trigger at the same index from all four lists and all four Data arrays.
    /// Serialized data therefore no longer contains a one-shot trigger once it has fired.
    /// </summary>
    private void RemoveTrigger(int index)
    {
        _conditions.RemoveAt(index);
        _actions.RemoveAt(index);
        _repeats.RemoveAt(index);
        _phases.RemoveAt(index);

        if (_conditions.Count != _actions.Count || _actions.Count != _repeats.Count || _repeats.Count != _phases.Count)
            LogUtils.Wtf(string.Concat("conditions=", _conditions.Count, " actions=", _actions.Count, " repeats=", _repeats.Count, " phases=", _phases.Count));

        RemoveAt(ref Data.Repeats, index);
        RemoveAt(ref Data.ConditionModels, index);
        RemoveAt(ref Data.ActionModels, index);
        RemoveAt(ref Data.Phases, index);
    }

    /// <summary>
    /// Builds a new array without the element at index. For example, with length 4 and index 1, the
    /// result holds old elements 0, 2 and 3. An out-of-range index copies everything. An empty
    /// array throws, because a capacity of -1 is invalid, and a null array throws on Length.
    /// </summary>
    private void RemoveAt<T>(ref T[] array, int index)
    {
        var objList = new List<T>(array.Length - 1);
        for (int i = 0; i < array.Length; ++i)
        {
            if (i == index)
                continue;
            objList.Add(array[i]);
        }
        array = objList.ToArray();
    }
}
