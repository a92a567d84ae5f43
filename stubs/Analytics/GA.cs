// Stand-in for Umeng's GA (game analytics): the pay, item, level and user calls the game makes; nothing is recorded or sent.
namespace Umeng
{
    public class GA : Analytics
    {
        /// <summary>
        /// PaySource, BonusSource and Gender have no members in this stub, whereas Umeng's SDK
        /// defines named values for each.
        /// </summary>
        public enum PaySource
        {
        }

        public enum BonusSource
        {
        }

        public enum Gender
        {
        }

        public static void Pay(double cash, PaySource source, double coin) { }

        public static void Pay(double cash, PaySource source, string item, int amount, double price) { }

        public static void Buy(string item, int amount, double price) { }

        public static void Use(string item, int amount, double price) { }

        public static void StartLevel(string level) { }

        public static void FinishLevel(string level) { }

        public static void FailLevel(string level) { }

        public static void SetUserLevel(string level) { }

        public static void SetUserInfo(string userId, Gender gender, int age, string platform) { }

        public static void Bonus(double coin, BonusSource source) { }

        public static void Bonus(string item, int amount, double price, BonusSource source) { }
    }
}
