/*
 * Turns a state object into a lowercase context string id: a PauseState gives "pause" and a
 * ChooseLevelState gives "chooselevel".
 */
using System;
using Common.Managers.States;
using Gameplay.States;

namespace Gameplay
{
public class AdsContext
{
    public enum ContextType
    {
        UNDEFINED,
        CHOOSELEVEL,
        DISPLAYRULES,
        FAILURE,
        GAMEPLAY,
        PAUSE,
        SUCCESS,
        TITLE,
    }

    /// <summary>
    /// Matches exact runtime types, so a subclass of any listed state falls through to UNDEFINED,
    /// and a null state throws on GetType.
    /// </summary>
    public static ContextType StateToContextType(State state)
    {
        if (state.GetType() == typeof(ChooseLevelState)) return ContextType.CHOOSELEVEL;
        if (state.GetType() == typeof(DisplayRulesState)) return ContextType.DISPLAYRULES;
        if (state.GetType() == typeof(FailureState)) return ContextType.FAILURE;
        if (state.GetType() == typeof(GameplayState)) return ContextType.GAMEPLAY;
        if (state.GetType() == typeof(PauseState)) return ContextType.PAUSE;
        if (state.GetType() == typeof(SuccessState)) return ContextType.SUCCESS;
        if (state.GetType() == typeof(TitleState)) return ContextType.TITLE;

        return ContextType.UNDEFINED;
    }

    public static string ContextTypeToStringId(ContextType contextType)
    {
        // Built from the enum member name, so renaming a member changes its id string.
        return contextType.ToString().ToLower();
    }

    public static string StateToStringId(State state)
    {
        ContextType contextType = StateToContextType(state);

        return ContextTypeToStringId(contextType);
    }
}
}
