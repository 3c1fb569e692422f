/*
 * Builds ten hidden image views at run time and stacks them in one area of the page's main grid.
 * One method repeats the same steps for each image: create a centered 50 by 50 Image with
 * IsVisible false, bind its Source to a numbered property (EmojiMoverSrc1 through
 * EmojiMoverSrc10), place it at row 0, spanning two rows, in column 0, and append it to
 * MainGridLayout. The image fields and MainGridLayout belong to the wider partial page class, so
 * MainGridLayout must already exist when this runs. Nothing here shows an image or sets its source
 * directly.
 */
using System;
namespace TelviVia.Views.GameTableVisualizer {
	public partial class GameTableHandVisualizer : global::Xamarin.Forms.ContentPage, global::System.IDisposable {
		/// <summary>
		/// Each call creates ten new images and appends them. A second call leaves twenty in the
		/// grid, and the fields then point only at the newest ten. If MainGridLayout is null, the
		/// first Add throws after EmojiMover1 has already been created and bound.
		/// </summary>
		public void EmojiMover ()
		{
			// Center options with a 50 by 50 request keep the image at that size in the middle of
			// its cell area instead of stretched across it; it stays hidden until other code sets
			// IsVisible.
			EmojiMover1 = new global::Xamarin.Forms.Image {IsVisible = false, HorizontalOptions = Xamarin.Forms.LayoutOptions.Center, VerticalOptions = Xamarin.Forms.LayoutOptions.Center, WidthRequest = 50, HeightRequest = 50};
			// The binding has no explicit source, so EmojiMoverSrc1 is looked up on the image's
			// BindingContext, which it inherits from the grid once added.
			this.EmojiMover1.SetBinding (global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding ("EmojiMoverSrc1"));
			// Row 0 with span 2 in column 0 is the same area for all ten images, so they overlap
			// exactly.
			global::Xamarin.Forms.Grid.SetRow (EmojiMover1, 0);
			global::Xamarin.Forms.Grid.SetRowSpan (EmojiMover1, 2);
			global::Xamarin.Forms.Grid.SetColumn (EmojiMover1, 0);
			// Later grid children draw above earlier ones, so EmojiMover10 ends up on top wherever
			// visible images overlap.
			this.MainGridLayout.Children.Add (EmojiMover1);
			// Same recipe as EmojiMover1, differing only in field and bound property number; any
			// change to size, placement or options must be repeated in all ten blocks to keep them
			// aligned.
			EmojiMover2 = new global::Xamarin.Forms.Image {IsVisible = false, HorizontalOptions = Xamarin.Forms.LayoutOptions.Center, VerticalOptions = Xamarin.Forms.LayoutOptions.Center, WidthRequest = 50, HeightRequest = 50};
			this.EmojiMover2.SetBinding (global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding ("EmojiMoverSrc2"));
			global::Xamarin.Forms.Grid.SetRow (EmojiMover2, 0);
			global::Xamarin.Forms.Grid.SetRowSpan (EmojiMover2, 2);
			global::Xamarin.Forms.Grid.SetColumn (EmojiMover2, 0);
			this.MainGridLayout.Children.Add (EmojiMover2);
			EmojiMover3 = new global::Xamarin.Forms.Image {IsVisible = false, HorizontalOptions = Xamarin.Forms.LayoutOptions.Center, VerticalOptions = Xamarin.Forms.LayoutOptions.Center, WidthRequest = 50, HeightRequest = 50};
			this.EmojiMover3.SetBinding (global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding ("EmojiMoverSrc3"));
			global::Xamarin.Forms.Grid.SetRow (EmojiMover3, 0);
			global::Xamarin.Forms.Grid.SetRowSpan (EmojiMover3, 2);
			global::Xamarin.Forms.Grid.SetColumn (EmojiMover3, 0);
			this.MainGridLayout.Children.Add (EmojiMover3);
			EmojiMover4 = new global::Xamarin.Forms.Image {IsVisible = false, HorizontalOptions = Xamarin.Forms.LayoutOptions.Center, VerticalOptions = Xamarin.Forms.LayoutOptions.Center, WidthRequest = 50, HeightRequest = 50};
			this.EmojiMover4.SetBinding (global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding ("EmojiMoverSrc4"));
			global::Xamarin.Forms.Grid.SetRow (EmojiMover4, 0);
			global::Xamarin.Forms.Grid.SetRowSpan (EmojiMover4, 2);
			global::Xamarin.Forms.Grid.SetColumn (EmojiMover4, 0);
			this.MainGridLayout.Children.Add (EmojiMover4);
			EmojiMover5 = new global::Xamarin.Forms.Image {IsVisible = false, HorizontalOptions = Xamarin.Forms.LayoutOptions.Center, VerticalOptions = Xamarin.Forms.LayoutOptions.Center, WidthRequest = 50, HeightRequest = 50};
			this.EmojiMover5.SetBinding (global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding ("EmojiMoverSrc5"));
			global::Xamarin.Forms.Grid.SetRow (EmojiMover5, 0);
			global::Xamarin.Forms.Grid.SetRowSpan (EmojiMover5, 2);
			global::Xamarin.Forms.Grid.SetColumn (EmojiMover5, 0);
			this.MainGridLayout.Children.Add (EmojiMover5);
			EmojiMover6 = new global::Xamarin.Forms.Image {IsVisible = false, HorizontalOptions = Xamarin.Forms.LayoutOptions.Center, VerticalOptions = Xamarin.Forms.LayoutOptions.Center, WidthRequest = 50, HeightRequest = 50};
			this.EmojiMover6.SetBinding (global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding ("EmojiMoverSrc6"));
			global::Xamarin.Forms.Grid.SetRow (EmojiMover6, 0);
			global::Xamarin.Forms.Grid.SetRowSpan (EmojiMover6, 2);
			global::Xamarin.Forms.Grid.SetColumn (EmojiMover6, 0);
			this.MainGridLayout.Children.Add (EmojiMover6);
			EmojiMover7 = new global::Xamarin.Forms.Image {IsVisible = false, HorizontalOptions = Xamarin.Forms.LayoutOptions.Center, VerticalOptions = Xamarin.Forms.LayoutOptions.Center, WidthRequest = 50, HeightRequest = 50};
			this.EmojiMover7.SetBinding (global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding ("EmojiMoverSrc7"));
			global::Xamarin.Forms.Grid.SetRow (EmojiMover7, 0);
			global::Xamarin.Forms.Grid.SetRowSpan (EmojiMover7, 2);
			global::Xamarin.Forms.Grid.SetColumn (EmojiMover7, 0);
			this.MainGridLayout.Children.Add (EmojiMover7);
			EmojiMover8 = new global::Xamarin.Forms.Image {IsVisible = false, HorizontalOptions = Xamarin.Forms.LayoutOptions.Center, VerticalOptions = Xamarin.Forms.LayoutOptions.Center, WidthRequest = 50, HeightRequest = 50};
			this.EmojiMover8.SetBinding (global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding ("EmojiMoverSrc8"));
			global::Xamarin.Forms.Grid.SetRow (EmojiMover8, 0);
			global::Xamarin.Forms.Grid.SetRowSpan (EmojiMover8, 2);
			global::Xamarin.Forms.Grid.SetColumn (EmojiMover8, 0);
			this.MainGridLayout.Children.Add (EmojiMover8);
			EmojiMover9 = new global::Xamarin.Forms.Image {IsVisible = false, HorizontalOptions = Xamarin.Forms.LayoutOptions.Center, VerticalOptions = Xamarin.Forms.LayoutOptions.Center, WidthRequest = 50, HeightRequest = 50};
			this.EmojiMover9.SetBinding (global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding ("EmojiMoverSrc9"));
			global::Xamarin.Forms.Grid.SetRow (EmojiMover9, 0);
			global::Xamarin.Forms.Grid.SetRowSpan (EmojiMover9, 2);
			global::Xamarin.Forms.Grid.SetColumn (EmojiMover9, 0);
			this.MainGridLayout.Children.Add (EmojiMover9);
			EmojiMover10 = new global::Xamarin.Forms.Image {IsVisible = false, HorizontalOptions = Xamarin.Forms.LayoutOptions.Center, VerticalOptions = Xamarin.Forms.LayoutOptions.Center, WidthRequest = 50, HeightRequest = 50};
			this.EmojiMover10.SetBinding (global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding ("EmojiMoverSrc10"));
			global::Xamarin.Forms.Grid.SetRow (EmojiMover10, 0);
			global::Xamarin.Forms.Grid.SetRowSpan (EmojiMover10, 2);
			global::Xamarin.Forms.Grid.SetColumn (EmojiMover10, 0);
			// The tenth Add completes the stack; code that uses these image fields assumes this
			// method has already run.
			this.MainGridLayout.Children.Add (EmojiMover10);
		}
	}
}
