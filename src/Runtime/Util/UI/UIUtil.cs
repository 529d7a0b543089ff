namespace BelowTheStone.Util
{
    using UnityEngine;

    public class UIUtil
    {
        // Corrects a mouse position to a specific UI coordinate
        public static Vector2 CorrectScreenPosition(Vector2 position)
        {
            position.y = Screen.height - position.y;

            return position;
        }
    }
}
