/*
 * Builds each list row in code as a ViewCell holding a five-column grid whose background binds to
 * the item's BackColor. The first column shows the item's date and the other four show the dii,
 * fii, clinet and pro values, right-aligned. Each value label's text colour comes from the same
 * value through the converter stored under "TextToColorConverter", which FindResource looks up in
 * the parent elements' resources and then in the application's resources.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace StockCal.AppPages
{
	public partial class IndexContracts
	{
		private sealed partial class ResultTemplateLoader
		{
			/// <summary>
			/// Searched in array order by FindResource, so the first parent whose resources hold
			/// the key wins; null skips straight to application resources.
			/// </summary>
			internal object[] parentValues;
			internal IndexContracts root;

			internal object LoadDataTemplate ()
			{
				var viewCell = new ViewCell ();
				NameScope.SetNameScope (viewCell, new NameScope ());

				var grid = new Grid {
					Margin = new Thickness (0),
					Padding = new Thickness (5),
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand,
				};
				grid.SetBinding (VisualElement.BackgroundColorProperty, "BackColor");
				// Five equal star columns, so each gets a fifth of the row width.
				grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });
				grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });
				grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });
				grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });
				grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });

				var dateLabel = new Label {
					VerticalOptions = LayoutOptions.FillAndExpand,
					VerticalTextAlignment = TextAlignment.Center,
				};
				// The format gives day and abbreviated month, such as "05-Mar" under an English
				// culture.
				dateLabel.SetBinding (Label.TextProperty, "dt", stringFormat: "{0:dd-MMM}");
				Grid.SetColumn (dateLabel, 0);
				grid.Children.Add (dateLabel);

				grid.Children.Add (CreateValueLabel ("dii", 1));
				grid.Children.Add (CreateValueLabel ("fii", 2));
				grid.Children.Add (CreateValueLabel ("clinet", 3));
				grid.Children.Add (CreateValueLabel ("pro", 4));

				viewCell.View = grid;
				return viewCell;
			}

			private Label CreateValueLabel (string path, int column)
			{
				var label = new Label {
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.End,
				};
				label.SetBinding (Label.TextProperty, path);
				// The converter is looked up once for each label, so a missing resource makes
				// building the row throw.
				label.SetBinding (Label.TextColorProperty, path, converter: (IValueConverter)FindResource ("TextToColorConverter"));
				Grid.SetColumn (label, column);
				return label;
			}

			private object FindResource (string key)
			{
				object value;
				if (parentValues != null) {
					foreach (var parent in parentValues) {
						var element = parent as VisualElement;
						// Entries that aren't VisualElements, or that have no resources, are
						// passed over.
						if (element != null && element.Resources != null && element.Resources.TryGetValue (key, out value))
							return value;
					}
				}
				if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue (key, out value))
					return value;
				// This is reached only when neither the parents nor the application hold the key.
				throw new KeyNotFoundException ("StaticResource not found for key " + key);
			}
		}
	}
}
