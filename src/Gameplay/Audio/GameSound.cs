/*
 * Names fourteen sound cues as enum members with explicit values 0 to 13, so reordering never
 * renumbers them.
 */
namespace Gameplay.Audio {
  public enum GameSound {
    WEAPON_AIM = 0,
    WEAPON_UNAIM = 1,
    WEAPON_SHOW = 2,
    WEAPON_HIDE = 3,
    WEAPON_RELOAD = 4,
    WEAPON_SHOOT = 5,
    HIT_DIRT = 6,
    HIT_FLESH = 7,
    HIT_STONE = 8,
    HIT_WATER = 9,
    HIT_WOOD = 10,
    LEVEL_SUCCESS = 11,
    LEVEL_FAILURE = 12,
    BUTTON_CLICK = 13,
  }
}
