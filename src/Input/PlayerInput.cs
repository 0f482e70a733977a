using UnityEngine.InputSystem;

namespace Game.Input
{
    /// <summary>
    /// The action class of the game's input asset: a Player map to move, shoot and aim, and an
    /// Escape map.
    /// </summary>
    public class PlayerInput
    {
        public PlayerActions Player { get; } = new PlayerActions();
        public EscapeActions Escape { get; } = new EscapeActions();

        public class PlayerActions
        {
            public InputAction Move { get; } = new InputAction("Move", InputActionType.Value, "<Gamepad>/leftStick");
            public InputAction Shoot { get; } = new InputAction("Shoot", InputActionType.Button, "<Mouse>/leftButton");
            public InputAction MousePosition { get; } = new InputAction("MousePosition", InputActionType.Value, "<Mouse>/position");

            public void Enable()
            {
                Move.Enable();
                Shoot.Enable();
                MousePosition.Enable();
            }

            public void Disable()
            {
                Move.Disable();
                Shoot.Disable();
                MousePosition.Disable();
            }
        }

        public class EscapeActions
        {
            public InputAction Escape { get; } = new InputAction("Escape", InputActionType.Button, "<Keyboard>/escape");

            public void Enable()
            {
                Escape.Enable();
            }

            public void Disable()
            {
                Escape.Disable();
            }
        }
    }
}
