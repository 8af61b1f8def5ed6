namespace StockCal.Helper
{
    public static class CommonFunc
    {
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
