using UnityEngine.SceneManagement;

namespace GallaTec
{
    public static class Utils
    {
        static readonly string[] units = { "", "K", "M", "B", "T" };

        /// <summary>
        /// From 1000 up the number is shown in K, M, B or T units: 1500 with "f1" gives "1.5K".
        /// </summary>
        public static string NumFormat(double value, string format)
        {
            int unit = 0;
            while (System.Math.Abs(value) >= 1000 && unit < units.Length - 1)
            {
                value /= 1000;
                unit++;
            }
            return value.ToString(format) + units[unit];
        }

        /// <summary>
        /// Loads the screen and records it as GameScreenName; the screen loaded now is loaded again
        /// only when forced.
        /// </summary>
        public static void GoToScreen(string name, bool force = false)
        {
            if (!force && SceneManager.GetActiveScene().name == name)
            {
                return;
            }
            GameStatus.Instance.gameStatusData.SetStringValue("GameScreenName", name);
            SceneManager.LoadScene(name);
        }
    }
}
