using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using StockCal.Data;

namespace StockCal.Helper
{
    public static class CommonFunc
    {
        public static List<MenuEntity> GetSubMenu()
        {
            return JsonConvert.DeserializeObject<List<MenuEntity>>(FileHelper.ReadResource("StrategyMenu.json"));
        }

        public static FNODetails GetFNODetails(int menuID, int subMenuID)
        {
            var details = JsonConvert.DeserializeObject<List<FNODetails>>(FileHelper.ReadResource("StrategyDetails.json"));
            return details.FirstOrDefault(x => x.MenuID == menuID && x.SubMenuID == subMenuID);
        }

        public static ResultData BuyCallValue(decimal closing, decimal strike, decimal premium, int lotSize)
        {
            return new ResultData { Value = (Math.Max(closing - strike, 0) - premium) * lotSize };
        }

        public static ResultData BuyPutValue(decimal closing, decimal strike, decimal premium, int lotSize)
        {
            return new ResultData { Value = (Math.Max(strike - closing, 0) - premium) * lotSize };
        }

        public static ResultData SellCallValue(decimal closing, decimal strike, decimal premium, int lotSize)
        {
            return new ResultData { Value = (premium - Math.Max(closing - strike, 0)) * lotSize };
        }

        public static ResultData SellPutValue(decimal closing, decimal strike, decimal premium, int lotSize)
        {
            return new ResultData { Value = (premium - Math.Max(strike - closing, 0)) * lotSize };
        }

        public static ResultData BuyFutureValue(decimal closing, decimal entry, int lotSize)
        {
            return new ResultData { Value = (closing - entry) * lotSize };
        }

        public static ResultData SellFutureValue(decimal closing, decimal entry, int lotSize)
        {
            return new ResultData { Value = (entry - closing) * lotSize };
        }

        public static bool ValidateIntValues(string value)
        {
            return int.TryParse(value, out _);
        }

        public static bool ValidateDecimalValues(string value)
        {
            return decimal.TryParse(value, out _);
        }
    }
}
