/*
 * Shows a tournament result popup and hides it again. AddMessage fills a greeting label and a
 * styled message label on the main thread, and ClosePopup, also reached from the close-button
 * touch handler, hides the whole view; each step logs and swallows its own exceptions.
 */
namespace TelviVia.Views.GameTables.SubViews {
    using global::System;
    using global::Xamarin.Forms;
    using global::TelviVia.UtilityClasses;
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class TournamentWinnerView : global::Xamarin.Forms.ContentView {
        
        public TournamentWinnerView() {
            this.InitializeComponent();
        }
        
        /// <summary>
        /// Queued onto the main thread, so a caller may call this from any thread, but the labels
        /// change only after the method returns.
        /// </summary>
        public void AddMessage(string Tourname, double WinningAmount, string MyRank) {
			Device.BeginInvokeOnMainThread(() =>
			{
				try
				{
					lblMessageHeader.Text = "Dear " + App.objMainUserViewModel.UserEmail + ",";
					FormattedString formattedString = new FormattedString();
					// Spans alternate white plain text with the tournament name, rank and prize in
					// the blue accent colour, all at size 16.
					formattedString.Spans.Add(new Span()
					{
						Text = "Thank you for playing the ",
						TextColor = Color.White, FontSize = 16
					});
					formattedString.Spans.Add(new Span()
					{
						Text = Tourname,
						TextColor = Color.FromHex("#289FF2"), FontSize = 16
					});
					formattedString.Spans.Add(new Span()
					{
						Text = " Tournament.\n\nYou placed ",
						TextColor = Color.White, FontSize = 16
					});
					formattedString.Spans.Add(new Span()
					{
						Text = MyRank,
						TextColor = Color.FromHex("#289FF2"),
						FontSize = 16
					});
					// A positive amount adds the deposit wording. Zero or a negative amount, for
					// example 0, ends the message with the better-luck line and shows no amount.
					if (WinningAmount > 0)
					{
						formattedString.Spans.Add(new Span()
						{
							Text = " in the tournament and won ",
							TextColor = Color.White, FontSize = 16
						});
						// Uses default double formatting in the current culture, so 12.5 might
						// appear as "12.5" or "12,5".
						formattedString.Spans.Add(new Span()
						{
							Text = WinningAmount.ToString(),
							TextColor = Color.FromHex("#289FF2"), FontSize = 16
						});
						formattedString.Spans.Add(new Span()
						{
							Text = " which has been deposited in your account.",
							TextColor = Color.White, FontSize = 16
						});
					}
					else
					{
						formattedString.Spans.Add(new Span()
						{
							Text = " in the tournament.\n\nWe wish you better luck next time.",
							TextColor = Color.White, FontSize = 16
						});
					}
					lblMessage.FormattedText = formattedString;
				}
				catch (Exception ex)
				{
					// The exception is only logged, so the labels may keep their earlier text or
					// show a partial message.
					ModCommon.TraceLog("Error TournamentWinnerView-AddMessage " + ex.Message.ToString());
				}
			});
        }
        private void OnBtnClosePopup(Xamarin.Forms.VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // Any error from hiding is caught and logged here as well as inside ClosePopup.
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentWinnerView-OnBtnClosePopup " + ex.Message.ToString());
            }
        }
        public void ClosePopup()
        {
            try
            {
                // Every animation tick sets IsVisible to false whatever its value, and the length
                // is 1 ms, so the view hides almost at once.
                this.Animate("HIDETOURNEYWINNERVIEW", new Animation(v => this.IsVisible = false, 0, 1), length: 1, rate: 1, easing: Easing.Linear);

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentWinnerView-ClosePopup " + ex.Message.ToString());
            }
        }
    }
}
