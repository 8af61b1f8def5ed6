/*
 * Static helpers shared across pages. They read the strategy menu and details from embedded JSON,
 * work out the profit or loss of one option or future position at a closing value, launch share,
 * rate and feedback actions, and check typed numbers. Each pay-off method multiplies by lot size
 * and returns the result wrapped in ResultData.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using StockCal.Data;
using Xamarin.Essentials;

namespace StockCal.Helper
{
    public static class CommonFunc
    {
        private const string PlayStoreUrl = "https://play.google.com/store/apps/details?id=com.stockcal";

        public static List<MenuEntity> GetSubMenu()
        {
            return JsonConvert.DeserializeObject<List<MenuEntity>>(FileHelper.ReadResource("StrategyMenu.json"));
        }

        public static FNODetails GetFNODetails(int menuID, int subMenuID)
        {
            // Parses the whole resource on every call and gives null when no entry has both ids.
            var details = JsonConvert.DeserializeObject<List<FNODetails>>(FileHelper.ReadResource("StrategyDetails.json"));
            return details.FirstOrDefault(x => x.MenuID == menuID && x.SubMenuID == subMenuID);
        }

        public static ResultData BuyCallValue(decimal closing, decimal strike, decimal premium, int lotSize)
        {
            // Example: closing 18200, strike 18000, premium 50 and lot 50 give (200 − 50) × 50 =
            // 7500; closing 17900 gives (0 − 50) × 50 = −2500, so the loss stops at the premium.
            return new ResultData { Value = (Math.Max(closing - strike, 0) - premium) * lotSize };
        }

        public static ResultData BuyPutValue(decimal closing, decimal strike, decimal premium, int lotSize)
        {
            return new ResultData { Value = (Math.Max(strike - closing, 0) - premium) * lotSize };
        }

        public static ResultData SellCallValue(decimal closing, decimal strike, decimal premium, int lotSize)
        {
            // The same inputs as BuyCallValue give the negated value, so a sold call's gain is at
            // most the premium.
            return new ResultData { Value = (premium - Math.Max(closing - strike, 0)) * lotSize };
        }

        public static ResultData SellPutValue(decimal closing, decimal strike, decimal premium, int lotSize)
        {
            return new ResultData { Value = (premium - Math.Max(strike - closing, 0)) * lotSize };
        }

        /// <summary>
        /// No premium here: the value is the move from entry times lot size. For example, entry
        /// 100, closing 105 and lot 10 give 50, and SellFutureValue negates it.
        /// </summary>
        public static ResultData BuyFutureValue(decimal closing, decimal entry, int lotSize)
        {
            return new ResultData { Value = (closing - entry) * lotSize };
        }

        public static ResultData SellFutureValue(decimal closing, decimal entry, int lotSize)
        {
            return new ResultData { Value = (entry - closing) * lotSize };
        }

        public static async Task ShareEmail()
        {
            await Share.RequestAsync(new ShareTextRequest
            {
                Title = "StockCal",
                Text = "Option strategies, market data and finance calculators for NSE traders: " + PlayStoreUrl
            });
        }

        public static void RateMe()
        {
            Launcher.OpenAsync(new Uri(PlayStoreUrl));
        }

        public static async Task SendFeedbackEmail()
        {
            await Email.ComposeAsync(new EmailMessage
            {
                Subject = "StockCal feedback",
                To = new List<string> { "feedback@stockcal.in" }
            });
        }

        /// <summary>
        /// Default integer style: leading and trailing spaces and a leading sign pass, while
        /// decimal points and thousands separators fail.
        /// </summary>
        public static bool ValidateIntValues(string value)
        {
            return int.TryParse(value, out _);
        }

        /// <summary>
        /// Uses the current culture's separators, so 1,234.5 passes under en-US; exponents fail.
        /// </summary>
        public static bool ValidateDecimalValues(string value)
        {
            // no trailing sign: the calculators read these values with double.Parse, which takes none
            return decimal.TryParse(value, NumberStyles.Number & ~NumberStyles.AllowTrailingSign, CultureInfo.CurrentCulture, out _);
        }
    }
}
