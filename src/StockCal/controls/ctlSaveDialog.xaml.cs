/*
 * Save dialog for strategies: Save writes at once under the data's FileName, or opens the dialog
 * when it has none, while SaveAS always opens it. Writing reads the saved list, drops any entry
 * with that name, appends this one and rewrites the file. It then raises SaveButtonEvent with the
 * file name as sender.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using StockCal.Data;
using StockCal.Helper;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace StockCal.controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ctlSaveDialog : ContentView
    {
        public event EventHandler SaveButtonEvent;

        /// <summary>
        /// Set by Save or SaveAS before any write; the Save button writes this object.
        /// </summary>
        private SavedData saveObj;

        public ctlSaveDialog()
        {
            InitializeComponent();
        }

        public void Save(SavedData data)
        {
            if (string.IsNullOrEmpty(data.FileName))
            {
                SaveAS(data);
                return;
            }
            saveObj = data;
            SaveFile(data.FileName);
        }

        public void SaveAS(SavedData data)
        {
            saveObj = data;
            txtFileName.Text = data.FileName ?? "";
            this.IsVisible = true;
        }

        private async void btnSave_Clicked(object sender, EventArgs e)
        {
            string fileName = txtFileName.Text.Trim();
            if (string.IsNullOrEmpty(fileName))
            {
                await Application.Current.MainPage.DisplayAlert("Info", "Enter file name.", "OK");
                return;
            }
            this.IsVisible = false;
            SaveFile(fileName);
        }

        private void btnCancel_Clicked(object sender, EventArgs e)
        {
            this.IsVisible = false;
        }

        private async void SaveFile(string fileName)
        {
            // An empty or missing file gives null here, which the fallback turns into a new list.
            var allData = JsonConvert.DeserializeObject<List<SavedData>>(FileHelper.ReadData()) ?? new List<SavedData>();
            allData.RemoveAll(x => x.FileName == fileName);
            // The caller's object takes the new name, so a later Save of it writes directly
            // without the dialog.
            saveObj.FileName = fileName;
            allData.Add(saveObj);
            FileHelper.SaveData(JsonConvert.SerializeObject(allData));
            SaveButtonEvent?.Invoke(fileName, EventArgs.Empty);
            await Application.Current.MainPage.DisplayAlert("Info", "Strategy saved.", "OK");
        }
    }
}
