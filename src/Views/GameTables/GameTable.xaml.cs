/*
 * Builds a stack of ten hidden card images for the game table page and puts them in its main grid.
 * DealCards gives each image the same size, centering and zero offset. It binds each image's
 * picture to the TableDealCard property of the binding context the image inherits, then adds the
 * image to the same grid cell. Every image starts at zero opacity, so none is visible until its
 * Opacity is raised.
 */
using Lottie.Forms;
using Rg.Plugins.Popup.Services;
using System;
using TelviVia.Models;
using TelviVia.Views;
using DLToolkit.Forms.Controls;
using Plugin.SimpleAudioPlayer;
using Microsoft.CSharp;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Runtime.CompilerServices;
using TouchEffect.Forms;
using Plugin.Settings;
using ScanbotSDK.Xamarin.Forms;
using Microcharts;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Newtonsoft.Json;
using Xamarin.Essentials;
using RoundedBoxView.Forms.Plugin.Abstractions;

namespace TelviVia.Views.GameTables
{
	public partial class GameTable : ContentPage, IDisposable {
		// ==========================================
		// C# Code-Behind
		// ==========================================

		public void DealCards(){
			// Height 47 and width 32 give a small card shape. Opacity 0 hides the card while it
			// still takes part in layout. Zero TranslationX and TranslationY leave it centered in
			// its cell, which is the start point for any later movement.
			DealCards1 = new Image { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, HeightRequest = 47, WidthRequest = 32, Opacity = 0, TranslationX = 0, TranslationY = 0 };
			// The binding names no source, so TableDealCard is read from the BindingContext the
			// image inherits once it is a child of MainGridLayout. Row 0 with a span of 2, plus
			// column 0, fix the cell the card occupies.
			DealCards1.SetBinding(Image.SourceProperty, new Binding("TableDealCard")); Grid.SetRow(DealCards1, 0); Grid.SetRowSpan(DealCards1, 2); Grid.SetColumn(DealCards1, 0); MainGridLayout.Children.Add(DealCards1);
			
			// This image and every one after it repeats the same settings and binding, so all ten
			// overlap exactly in one cell and show the same picture.
			DealCards2 = new Image { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, HeightRequest = 47, WidthRequest = 32, Opacity = 0, TranslationX = 0, TranslationY = 0 };
			DealCards2.SetBinding(Image.SourceProperty, new Binding("TableDealCard")); Grid.SetRow(DealCards2, 0); Grid.SetRowSpan(DealCards2, 2); Grid.SetColumn(DealCards2, 0); MainGridLayout.Children.Add(DealCards2);
			
			DealCards3 = new Image { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, HeightRequest = 47, WidthRequest = 32, Opacity = 0, TranslationX = 0, TranslationY = 0 };
			DealCards3.SetBinding(Image.SourceProperty, new Binding("TableDealCard")); Grid.SetRow(DealCards3, 0); Grid.SetRowSpan(DealCards3, 2);  Grid.SetColumn(DealCards3, 0); MainGridLayout.Children.Add(DealCards3);
			
			DealCards4 = new Image { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, HeightRequest = 47, WidthRequest = 32, Opacity = 0, TranslationX = 0, TranslationY = 0 };
			DealCards4.SetBinding(Image.SourceProperty, new Binding("TableDealCard")); Grid.SetRow(DealCards4, 0); Grid.SetRowSpan(DealCards4, 2);  Grid.SetColumn(DealCards4, 0); MainGridLayout.Children.Add(DealCards4);
			
			DealCards5 = new Image { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, HeightRequest = 47, WidthRequest = 32, Opacity = 0, TranslationX = 0, TranslationY = 0 };
			DealCards5.SetBinding(Image.SourceProperty, new Binding("TableDealCard")); Grid.SetRow(DealCards5, 0); Grid.SetRowSpan(DealCards5, 2); Grid.SetColumn(DealCards5, 0); MainGridLayout.Children.Add(DealCards5);
			
			DealCards6 = new Image { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, HeightRequest = 47, WidthRequest = 32, Opacity = 0, TranslationX = 0, TranslationY = 0 };
			DealCards6.SetBinding(Image.SourceProperty, new Binding("TableDealCard")); Grid.SetRow(DealCards6, 0); Grid.SetRowSpan(DealCards6, 2);  Grid.SetColumn(DealCards6, 0); MainGridLayout.Children.Add(DealCards6);
			
			// Grid draws children in the order they were added, so later images such as this one
			// cover the earlier ones in the stack.
			DealCards7 = new Image { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, HeightRequest = 47, WidthRequest = 32, Opacity = 0, TranslationX = 0, TranslationY = 0 };
			DealCards7.SetBinding(Image.SourceProperty, new Binding("TableDealCard")); Grid.SetRow(DealCards7, 0); Grid.SetRowSpan(DealCards7, 2);  Grid.SetColumn(DealCards7, 0); MainGridLayout.Children.Add(DealCards7);
			
			DealCards8 = new Image { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, HeightRequest = 47, WidthRequest = 32, Opacity = 0, TranslationX = 0, TranslationY = 0 };
			DealCards8.SetBinding(Image.SourceProperty, new Binding("TableDealCard")); Grid.SetRow(DealCards8, 0); Grid.SetRowSpan(DealCards8, 2); Grid.SetColumn(DealCards8, 0); MainGridLayout.Children.Add(DealCards8);
			
			DealCards9 = new Image { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, HeightRequest = 47, WidthRequest = 32, Opacity = 0, TranslationX = 0, TranslationY = 0 };
			DealCards9.SetBinding(Image.SourceProperty, new Binding("TableDealCard")); Grid.SetRow(DealCards9, 0); Grid.SetRowSpan(DealCards9, 2); Grid.SetColumn(DealCards9, 0); MainGridLayout.Children.Add(DealCards9);
			
			// As the last one added, DealCards10 sits on top of the stack and DealCards1 sits at
			// the bottom.
			DealCards10 = new Image { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, HeightRequest = 47, WidthRequest = 32, Opacity = 0, TranslationX = 0, TranslationY = 0 };
			// Each call assigns fresh Image objects to the ten fields and adds them as new
			// children. Nothing here removes images that an earlier call added.
			DealCards10.SetBinding(Image.SourceProperty, new Binding("TableDealCard")); Grid.SetRow(DealCards10, 0); Grid.SetRowSpan(DealCards10, 2); Grid.SetColumn(DealCards10, 0); MainGridLayout.Children.Add(DealCards10);
		}
	}
}
