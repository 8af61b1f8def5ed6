/*
 * A Xamarin.Forms view for one option or future leg. It fills its lot size, premium and strike
 * entries with defaults or given values, validates them, and hands them back as an OptionInput.
 * populateData should run before isValid or getData, because it sets the type and header that
 * those methods read. Tapping the delete image raises OnDelete with this row's GUID as the sender,
 * so a parent can tell which row asked to be removed.
 */
using System;
using StockCal.Helper;
using StockCal.Data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace StockCal.controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ctlRow : ContentView
    {
        public event EventHandler OnDelete;

        OptionType currType;
        string ID = "";
        string hdr = "";

        public ctlRow()
        {
            InitializeComponent();
            // Each instance gets its own GUID, which OnDelete passes as its sender to identify the
            // row.
            ID = Guid.NewGuid().ToString();
        }

        public void populateData(OptionType type, bool showDeleteBtn)
        {
            Header(type);
            lblHd.Text = hdr;
            txtLS.Text = "75";
            txtPP.Text = "0";
            txtTP.Text = "0";
            currType = type;

            // Futures have no premium, so the premium entry is hidden. In this overload its text
            // stays "0", so getData can still parse it.
            if (type == OptionType.SellFuture || type == OptionType.BuyFuture)
            {
                txtPP.IsVisible = false;
            }
            imgDelete.IsVisible = showDeleteBtn;
        }

        public void populateData(string LS, string PP, string TP, OptionType type, bool showDeleteBtn)
        {
            Header(type);
            lblHd.Text = hdr;
            txtLS.Text = LS;
            txtPP.Text = PP;
            txtTP.Text = TP;
            currType = type;

            if (type == OptionType.SellFuture || type == OptionType.BuyFuture)
            {
                txtPP.IsVisible = false;
            }
            imgDelete.IsVisible = showDeleteBtn;
        }

        public string GetID()
        {
            return ID;
        }

        /// <summary>
        /// A type not listed here leaves hdr unchanged, so it keeps its earlier value or stays
        /// empty.
        /// </summary>
        private void Header(OptionType type)
        {
            switch (type)
            {
                case OptionType.BuyCall:
                    hdr = "Buy Call";
                    break;

                case OptionType.BuyPut:
                    hdr = "Buy Put";
                    break;

                case OptionType.SellCall:
                    hdr = "Sell Call";
                    break;

                case OptionType.SellPut:
                    hdr = "Sell Put";
                    break;

                case OptionType.BuyFuture:
                    hdr = "Buy Future";
                    break;

                case OptionType.SellFuture:
                    hdr = "Sell Future";
                    break;
            }
        }

        /// <summary>
        /// The values are parsed without any checks, so isValid should pass first. Otherwise Parse
        /// throws on text such as "" or "abc".
        /// </summary>
        public OptionInput getData()
        {
            OptionInput i = new OptionInput();
            i.LotSize = Int32.Parse(txtLS.Text.Trim());
            i.premium = decimal.Parse(txtPP.Text.Trim());
            i.StrikePrice = decimal.Parse(txtTP.Text.Trim());
            i.OptionTypes = currType;
            i.Header = hdr;
            return i;
        }

        /// <summary>
        /// Every field is checked instead of stopping at the first failure. When lot size and
        /// strike are both bad, focus ends on the strike entry, the last one checked.
        /// </summary>
        public bool isValid()
        {
            bool isValid = true;

            if (!CommonFunc.ValidateIntValues(txtLS.Text.Trim()))
            {
                txtLS.Focus();
                isValid = false;
            }

            if (!(currType == OptionType.BuyFuture || currType == OptionType.SellFuture))
            {
                if (!CommonFunc.ValidateDecimalValues(txtPP.Text.Trim()))
                {
                    txtPP.Focus();
                    isValid = false;
                }
            }

            if (!CommonFunc.ValidateDecimalValues(txtTP.Text.Trim()))
            {
                txtTP.Focus();
                isValid = false;
            }
            return isValid;
        }

        public void UpdateIndex(int i)
        {
            // For example, i = 2 with hdr "Buy Put" shows "2-Buy Put".
            lblHd.Text = String.Format("{0}-{1}", i, hdr);
        }

        void Entry_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            string s = e.NewTextValue;
            // If the new text contains a '.', txtLS goes back to its previous text, so typing
            // "75." returns it to "75".
            int i = s.IndexOf('.');
            if (i >= 0)
            {
                txtLS.Text = e.OldTextValue;
            }
        }

        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            // When no handler is attached, the tap does nothing.
            if (OnDelete != null)
            {
                OnDelete(ID, e);
            }
        }
    }
}
