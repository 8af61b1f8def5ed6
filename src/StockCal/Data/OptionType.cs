/*
 * Lists six position kinds: buying or selling a call, a put or a future.
 */
namespace StockCal.Data
{
    public enum OptionType
    {
        BuyCall,
        BuyPut,
        SellCall,
        SellPut,
        BuyFuture,
        SellFuture
    }
}
