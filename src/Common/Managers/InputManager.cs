namespace Common.Managers.InputManager
{
}
