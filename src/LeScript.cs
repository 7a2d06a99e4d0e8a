/*
 * Holds one script as an ordered array of actions plus a lookup by action code, and steps through
 * them. It is built either from parsed actions, which get fresh codes, or from a stream written by
 * Save, and it can save and restore which action is running. Action() runs the current action and
 * advances past deleted ones, and CurrentAction's setter calls each action's OnExit and OnEntry. A
 * script setting action, kept apart from the list, carries the script code and the next free
 * action code.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Text;

public class LeScript
{

    /// <summary>
    /// In the array constructor, when two actions share a code, only the first is kept here.
    /// </summary>
    Dictionary<int, LeAction> actionDictionary = new Dictionary<int, LeAction>();

    private int lastActionCode;

    LeAction[] allActionList;

    LeActionScriptSetting setting;
    int scriptCode = -1;

    int currentActionIndex;
    int currentActionCode;
    LeAction currentAction;

    public LeScript(LeAction[] actionList)
    {

        // Setting actions and nulls are taken out of the list; if several settings appear, the
        // last one becomes the setting.
        List<LeAction> tempActionList = new List<LeAction>();
        List<LeAction> removeList = new List<LeAction>();

        tempActionList.AddRange(actionList);

        foreach (LeAction action in actionList)
        {
            if (action is LeActionScriptSetting)
            {
                setting = (LeActionScriptSetting)action;
                removeList.Add(action);
            }
            else if (action == null)
            {
                removeList.Add(action);
            }
        }

        foreach (LeAction action in removeList)
        {
            tempActionList.Remove(action);
        }

        if (setting != null)
        {
            scriptCode = setting.ScriptCode;
            lastActionCode = setting.LastActionCode;

        }
        else
        {
            lastActionCode = 0;
        }

        allActionList = tempActionList.ToArray();

        // Actions still at -1 get codes counting up from lastActionCode. Example: lastActionCode 5
        // and codes -1, 3, -1 become 5, 3, 6, leaving lastActionCode at 7. The array built above
        // holds the same objects, so it sees these codes too.
        foreach (LeAction action in tempActionList)
        {
            if (action.actionCode == -1)
            {
                action.actionCode = lastActionCode;
                lastActionCode++;
            }

            // For a duplicate code, the dictionary keeps the first action; the later one stays in
            // allActionList only.
            if (actionDictionary.ContainsKey(action.actionCode) == false)
            {
                actionDictionary.Add(action.actionCode, action);

            }
        }
    }
    static int actionCount = 0;
    public LeActionScriptSetting ScriptSetting
    {
        get
        {
            return setting;

        }


    }

    public void CreateScriptSetting(int lastScriptCode)
    {
        if (setting != null)
        {
            setting = LeActionScriptSetting.CreateScriptSetting(lastScriptCode, lastActionCode);
        }
    }

    public int ScriptCode
    {
        get
        {
            return scriptCode;
        }
        set
        {
            scriptCode = value;
        }
    }

    /// <summary>
    /// Reads the layout Save writes: a flag that is read but not used, the setting, a count, then
    /// that many actions. Stored codes are kept as they are.
    /// </summary>
    public LeScript(BinaryReader reader) {
        LeAction.MakerDictionaryInit();

        bool hasSetting = reader.ReadBoolean();
        
        // The cast throws if the first action read is not a script setting.
        setting = (LeActionScriptSetting) LeAction.MakeAction (reader);
        scriptCode = setting.ScriptCode;
        lastActionCode = setting.LastActionCode;

        int actionCount = reader.ReadInt32();
        allActionList = new LeAction[actionCount];

        for (int i = 0; i < actionCount; i++)
        {
            allActionList[i] = LeAction.MakeAction(reader);
            // On a duplicate code, the clashing code and every code already loaded are logged,
            // then Add throws.
            if (actionDictionary.ContainsKey(allActionList[i].actionCode) == true)
            {
                Debug.Log("allActionList [i].actionCode : " + allActionList[i].actionCode);

                foreach (int code in actionDictionary.Keys)
                {
                    Debug.Log("code : " + code+", action : "+actionDictionary[code].GetType());
                }
            }

            actionDictionary.Add (allActionList[i].actionCode, allActionList[i]);
        }
    }

    LeAction FIRST_ACTION
    {
        get
        {
            if (allActionList == null || allActionList.Length == 0)
            {
                return null;

            }

            return allActionList[0];
        }
    }

    public int Count
    {
        get
        {
            return allActionList.Length;
        }
    }

    /// <summary>
    /// Assigning exits the old action and enters the new one; assigning null exits without entering
    /// and leaves currentActionCode at its last value.
    /// </summary>
    LeAction CurrentAction
    {
        get
        {
            return currentAction;

        }

        set
        {
            if (currentAction != null)
            {
                currentAction.OnExit();
            }

            currentAction = value;
            if (currentAction != null)
            {
                currentActionCode = currentAction.actionCode;
                currentAction.OnEntry();
            }
        }

    }
    public void Save(BinaryWriter writer)
    {
        bool hasSetting = false;
        // Always written as false. The setting always follows, which the reader relies on. It
        // carries the last action code reached, so the actions numbered since it was read keep
        // their codes to themselves.
        writer.Write(hasSetting);

        // Rebuilt on every save from the current lastActionCode and kept, so ScriptSetting
        // afterwards returns what was written.
        setting = LeActionScriptSetting.CreateScriptSetting(setting == null ? scriptCode : setting.ScriptCode, lastActionCode);

        setting.Save(writer);

        int actionCount = allActionList.Length;

        writer.Write(actionCount);
        foreach (LeAction action in allActionList)
        {

            action.Save(writer);

        }

    }

    public void ActionCollecting(LeActionCollector collector)
    {
        foreach (LeAction action in allActionList)
        {
            if (action != null)
            {
                collector.AddAction(action);
            }
        }
    }

    /// <summary>
    /// Runs each non-null action's whole life once, entry, action and exit, ignoring the state
    /// OnAction returns.
    /// </summary>
    public void ActionBust()
    {
        foreach (LeAction action in allActionList)
        {
            if (action != null)
            {
                action.OnEntry();
                action.OnAction();
                action.OnExit();
            }
        }
    }

    /// <summary>
    /// Writes a flag, then the current action's code and its own state; LoadState reads them back
    /// in this order.
    /// </summary>
    public void SaveState(BinaryWriter writer)
    {
        bool hasCurrentAction;

        if (CurrentAction == null)
        {
            hasCurrentAction = false;
        }
        else
        {
            hasCurrentAction = true;

        }

        writer.Write(hasCurrentAction);

        if (hasCurrentAction == true)
        {
            writer.Write(currentActionCode);
            CurrentAction.SaveState(writer);
        }
     
    }

    public void LoadState(BinaryReader reader, int version)
    {

        bool hasCurrentAction = reader.ReadBoolean();

        if (hasCurrentAction == true)
        {
            currentActionCode = reader.ReadInt32();

            // Throws when the saved code is not in this script.
            LeAction currentAction = actionDictionary[currentActionCode];
            
            
            // A deleted action is replaced by following JumpActionCode, after first replaying the
            // recover script named by RecoverScriptCode unless that code is -1. The saved state is
            // then read into whichever action the jumps end on.
            while (currentAction.IsDeletedAction == true)
            {
                int recoverScriptCode = currentAction.RecoverScriptCode;

                if (recoverScriptCode != -1)
                {
                    LeScriptContainer.Instance[recoverScriptCode].ActionBust();


                }
                currentActionCode = currentAction.JumpActionCode;

                currentAction = actionDictionary[currentActionCode];
            }
           

            currentActionIndex = 0;
            // Finds the action's position by reference so Action() continues from it.
            foreach (LeAction action in allActionList)
            {
                if (currentAction == action)
                {
                    break;
                }

                currentActionIndex++;
            }

            currentAction.LoadState(reader, version);
            // Set through the field rather than CurrentAction, so OnEntry is not called for the
            // restored action.
            this.currentAction = currentAction;
        }
    }

    public void InitAction()
    {
        
        // Goes through the setter, so the first action's OnEntry runs; an empty script leaves no
        // current action.
        CurrentAction = FIRST_ACTION;
        currentActionIndex = 0;
    }

    /// <summary>
    /// End moves to the next action that is not deleted and returns Next; WaitEnd does the same but
    /// returns Wait. When none is left, the index steps back to the last slot, the current action
    /// becomes null and End is returned. Any other state is returned with the current action kept.
    /// </summary>
    public ActionState Action()
    {

        if (CurrentAction != null)
        {

            ActionState state = CurrentAction.OnAction();

            if (state == ActionState.End)
            {
                currentActionIndex++;
                while (true)
                {
                    // Example: with Count 3, index 1 ends and action 2 is deleted; the index goes
                    // to 2, then 3, steps back to 2, and End is returned.
                    if (currentActionIndex >= Count)
                    {
                        currentActionIndex--;

                        CurrentAction = null;
                        return state;
                    }

                    LeAction action = allActionList[currentActionIndex];
                    if (action.IsDeletedAction == true)
                    {
                        currentActionIndex++;
                        continue;
                    }
                    else
                    {
                        CurrentAction = action;
                        return ActionState.Next;
                    }

                }

            }

            if (state == ActionState.WaitEnd)
            {
                currentActionIndex++;
                while (true)
                {
                    if (currentActionIndex >= Count)
                    {
                        currentActionIndex--;

                        CurrentAction = null;
                        return ActionState.End;
                    }

                    LeAction action = allActionList[currentActionIndex];
                    if (action.IsDeletedAction == true)
                    {
                        
                        currentActionIndex++;
                        continue;
                    }
                    else
                    {
                        CurrentAction = action;
                        return ActionState.Wait;
                    }

                }

            }

            return state;
        }
        else
        {
            return ActionState.End;
        }
    }
    
    /// <summary>
    /// True when the index is at Count or Count - 1. After running past the end, the index rests at
    /// Count - 1, and an empty script is always last.
    /// </summary>
    public bool IsLastAction()
    {
        if (currentActionIndex == Count)
        {
            return true;
        }

        if (currentActionIndex == Count - 1)
        {
            return true;
        }

        return false;
    }

    public string ToString(int depth)
    {
        StringBuilder builder = new StringBuilder();

        if (setting != null)
        {
            builder.AppendLine(setting.ToString(depth));
        }


        foreach (LeAction action in allActionList)
        {
            builder.AppendLine(action.ToString(depth));
        }

        return builder.ToString();
    }

    public override string ToString()
    {
        return ToString(0);
    }

    protected string GetDepthTab(int depth)
    {
        StringBuilder builder = new StringBuilder();

        for (int i = 0; i < depth; ++i)
        {
            builder.Append('\t');
        }

        return builder.ToString();
    }
}
