/*
 * Groups actions by their exact runtime type so that every action of one type can be pulled at
 * once. LeScript.ActionCollecting feeds it a script's non-null actions. GetActionList then returns
 * a typed array. AppearanceVerify cross-checks names across types and logs names that are changed,
 * exited or hidden without having appeared or been shown. Log summarizes how many actions each
 * type holds.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;

public class LeActionCollector
{
    /// <summary>
    /// Keyed by GetType(), so an instance of a subclass is filed under its own type and is not
    /// returned when its base type is asked for.
    /// </summary>
    Dictionary<Type, List<LeAction>> actionDictionary;

    public LeActionCollector()
    {
        actionDictionary = new Dictionary<Type, List<LeAction>>();
    }



    /// <summary>
    /// Creates the type's list on first use and appends to it, so duplicates and insertion order
    /// are kept; a null action throws at GetType().
    /// </summary>
    public void AddAction(LeAction action)
    {
        Type type = action.GetType();

        List<LeAction> list = null;
        if (actionDictionary.ContainsKey(type) == true)
        {
            list = actionDictionary[type];
        }
        else
        {
            list = new List<LeAction>();
            actionDictionary.Add(type, list);
        }

        list.Add(action);
    }

    /// <summary>
    /// Returns null rather than an empty array when no action of exactly T was added, so callers
    /// must check. Every stored item has exactly type T, so the as-cast never yields null. Each
    /// call builds a new array.
    /// </summary>
    public T[] GetActionList<T>() where T : LeAction
    {
        Type type = typeof(T);

        List<T> resultList = new List<T>();

        if (actionDictionary.ContainsKey(type) == true)
        {
            foreach (LeAction a in actionDictionary[type])
            {
                resultList.Add(a as T);
            }

            return resultList.ToArray();
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// The actions of exactly this type, an empty list when none was added.
    /// </summary>
    List<LeAction> ActionsOf(Type type)
    {
        List<LeAction> list;
        return actionDictionary.TryGetValue(type, out list) ? list : new List<LeAction>();
    }

    /// <summary>
    /// Diagnostic only: it builds name lists and logs the exceptions, and nothing is returned or
    /// kept. An action type that was never added counts as none.
    /// </summary>
    public void AppearanceVerify()
    {
        // Total across every type, logged before any check.
        int actionCount = 0;
        foreach (Type type in actionDictionary.Keys)
        {
            actionCount += actionDictionary[type].Count;
        }

        Debug.Log("actionCount : " + actionCount);

        List<string> apprearedDrawableList = new List<string>();
        List<string> changedList = new List<string>();
        List<string> exitList = new List<string>();
        List<string> exitedDrawableList = new List<string>();
        List<string> changedDrawableList = new List<string>();

        List<string> showedTextWindowList = new List<string>();
        List<string> hidedTextWindowList = new List<string>();
        List<string> exitTextWindowList = new List<string>();
        List<string> exitedTextWindowList = new List<string>();

        Type appearType = typeof (LeActionApprearance);
        Type appearSettingType = typeof(LeActionApprearanceSetting);
        Type imgageChangedType = typeof(LeActionImageChange);
        Type exitType = typeof(LeActionExit);

        Type showTextWindowType = typeof (LeActionShowTextWindow);
        Type showTextWindowSettingType = typeof(LeActionShowTextWindowSetting);
        Type hideTextWindowType = typeof(LeActionHideTextWindow);

        // Appearances and appearance settings together form the set of names that appeared, each
        // name kept once. The set is built from the whole script before any change is checked, so
        // a change placed before its appearance still counts as appeared.
        foreach (LeAction a in ActionsOf(appearType))
        {
            LeActionApprearance appear = (LeActionApprearance)a;
            string name = appear.GetSavedName;
            if (apprearedDrawableList.Contains(name) == false)
            {
                apprearedDrawableList.Add(name);
            }

        }

        foreach (LeAction a in ActionsOf(appearSettingType))
        {
            LeActionApprearanceSetting appear = (LeActionApprearanceSetting)a;
            string name = appear.GetSavedName;

            if (apprearedDrawableList.Contains(name) == false)
            {
                apprearedDrawableList.Add(name);
            }

        }

        apprearedDrawableList.Sort();

        // Changes to names outside the appeared set go to changedDrawableList without a duplicate
        // check, so two changes to the same unseen name log it twice.
        foreach (LeAction a in ActionsOf(imgageChangedType))
        {
            LeActionImageChange change = (LeActionImageChange)a;
            string name = change.GetSavedName;

            if (apprearedDrawableList.Contains(name) == true)
            {
                if (changedList.Contains(name) == false)
                {
                    changedList.Add(name);
                }
            }
            else
            {
                changedDrawableList.Add(name);
            }

        }

        changedList.Sort();
        changedDrawableList.Sort();

        foreach (string s in changedDrawableList)
        {
            Debug.Log("Changed Drawable : " + s);
        }


        // Exits follow the same rule as changes: an exit of a name that never appeared is logged
        // once per exit action.
        foreach (LeAction a in ActionsOf(exitType))
        {
            LeActionExit exit = (LeActionExit)a;
            string name = exit.GetSavedName;

            if (apprearedDrawableList.Contains(name) == true)
            {
                if (exitList.Contains(name) == false)
                {
                    exitList.Add(name);
                }
            }
            else
            {
                exitedDrawableList.Add(name);
            }

        }

        exitList.Sort();
        exitedDrawableList.Sort();

        foreach (string s in exitedDrawableList)
        {
            Debug.Log("Exited Drawable : " + s);
        }

        // Shown window names come from both show actions and show settings, each name kept once.
        foreach (LeAction a in ActionsOf(showTextWindowType))
        {
            LeActionShowTextWindow show = (LeActionShowTextWindow)a;
            string name = show.GetSavedName;

            if (showedTextWindowList.Contains(name) == false)
            {
                showedTextWindowList.Add(name);
            }
        }

        foreach (LeAction a in ActionsOf(showTextWindowSettingType))
        {
            LeActionShowTextWindowSetting show = (LeActionShowTextWindowSetting)a;
            string name = show.GetSavedName;

            if (showedTextWindowList.Contains(name) == false)
            {
                showedTextWindowList.Add(name);
            }
        }

        List<LeActionHideTextWindow> unshownHideList = new List<LeActionHideTextWindow>();

        // A hide of a window name that was never shown is kept as the action itself, so that its
        // actionCode can be logged below.
        foreach (LeAction a in ActionsOf(hideTextWindowType))
        {
            LeActionHideTextWindow hide = (LeActionHideTextWindow)a;
            string name = hide.GetSavedName;

            if (showedTextWindowList.Contains(name) == true)
            {
                if (hidedTextWindowList.Contains(name) == false)
                {
                    hidedTextWindowList.Add(name);
                }
            
            }
            else
            {
                exitedTextWindowList.Add(name);
                unshownHideList.Add(hide);
            }
        }

        hidedTextWindowList.Sort();
        exitedTextWindowList.Sort();

        foreach (var item in unshownHideList)
        {
            Debug.Log("_action code : " + item.actionCode);
        }

        apprearedDrawableList.Sort();

    }

    /// <summary>
    /// Writes one line per type, sorted by the type's short name with a culture-aware string
    /// comparison; an empty collector gives an empty string.
    /// </summary>
    public string Log() {

        StringBuilder builder = new StringBuilder();

        List<Type> actionTypes = new List<Type>();
        foreach (Type type in actionDictionary.Keys)
        {
            actionTypes.Add (type);
        }

        actionTypes.Sort((x, y) =>
        {
            return x.Name.CompareTo(y.Name);
        });

        foreach (Type type in actionTypes)
        {
            List<LeAction> actionList = actionDictionary[type];

            builder.AppendLine("type : " + type.Name+ ", actionList count : "+actionList.Count);

        }

        return builder.ToString();
    }
}
