/*
 * Declares the game's states as empty subclasses of State, told apart only by their types, and
 * three start parameter classes that carry data into states: a LevelConfig for loading scenery or
 * starting a level, and two flags for the shop.
 */
using Common.Managers.States;

namespace Gameplay.States
{
    public class LoadingState : State { }
    public class TitleState : State { }
    public class LoadSceneryState : State { }
    public class StartLevelState : State { }
    public class ShopState : State { }
    public class DisplayRulesState : State { }
    public class GameplayState : State { }
    public class PauseState : State { }
    public class SuccessState : State { }
    public class FailureState : State { }

    public class LoadSceneryStateStartParameter : StartParameter
    {
        public LevelConfig levelConfig;
    }

    public class StartLevelStateStartParameter : StartParameter
    {
        public LevelConfig levelConfig;
    }

    public class ShopStateStartParameter : StartParameter
    {
        public bool showReturnButton;
        public bool autoEquipWeap;
    }
}
