/*
 * Builds the table page by creating table helpers and the view model, wiring its events, and
 * reloading if the socket is disconnected.
 */
using System;
using System.Threading.Tasks;
using TelviVia;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.ViewModels;
using TelviVia.ViewModels.GameTables;
using Xamarin.Forms;

namespace TelviVia.Views.GameTables
{
	public partial class GameTable : ContentPage, IDisposable
	{
		/// <summary>
		/// Any outer failure pops the modal page and reloads; a failed connection check is only
		/// logged.
		/// </summary>
		private async Task InitializeComponent()
		{
			try
			{
				objBaseGameTable = new BaseGameTable(Convert.ToInt32(objTable.tableid), Convert.ToString(IsTourney ? objTable.TournamentName : objTable.TableName));
				objBaseGameTableAction = new BaseGameTable(Convert.ToInt32(objTable.tableid), Convert.ToString(IsTourney ? objTable.TournamentName : objTable.TableName));
				objBaseGameTablePrePlayeAction = new BaseGameTable(Convert.ToInt32(objTable.tableid), Convert.ToString(IsTourney ? objTable.TournamentName : objTable.TableName));
				objBaseGameTableAllCommandAction = new BaseGameTable(Convert.ToInt32(objTable.tableid), Convert.ToString(IsTourney ? objTable.TournamentName : objTable.TableName));
				objBaseGamePlayerAllCommandAction = new BaseGameTable(Convert.ToInt32(objTable.tableid), Convert.ToString(IsTourney ? objTable.TournamentName : objTable.TableName));
				objGameTablesViewModel = new GameTablesViewModel(objTable);
				objGameTablesViewModel.UpdateGameTable += async delegate(CmdEventArgs obj)
				{
					await ObjGameTablesViewModel_UpdateGameTable(obj);
				};
				objGameTablesViewModel.UpdateGameTableMove += async delegate(CmdEventArgs obj)
				{
					await ObjGameTablesViewModel_UpdateGameTableMove(obj);
				};
				objGameTablesViewModel.UpdateGameTableAllCommands += async delegate(CmdEventArgs obj)
				{
					await ObjBaseGameTableAllCommandAction_UpdatePlayerControl(obj);
				};
				objGameTablesViewModel.UpdateGameTableAllCommands += OnSeatPanelCommand;
				objGameTablesViewModel.UpdateGameTablePlayerCommands += async delegate(CmdEventArgs obj)
				{
					await ObjBaseGamePlayerAllCommandAction_UpdatePlayerControl(obj);
				};
				objGameTablesViewModel.NoInternetConnection += delegate(bool IsShow)
				{
					ShowNoInternetView(IsShow);
				};
				objGameTablesViewModel.IsTourneyWatcher += delegate(bool IsWatcher)
				{
					IsShowTournamentWatcher(IsWatcher);
				};
				objGameTablesViewModel.SetDefaultSponserSize += delegate(bool IsExists)
				{
					SetDefaultSponserSize(IsExists);
				};
				PlayersServerActions();
				BindingContext = objGameTablesViewModel;
				SetTableTheme();
				objBaseGameTableAction?.NotifyPlayerControl(0, "HIDECONTROL", "");
				objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "HIDEPREPLAY", "");
				ShowHideBetBar(isShow: false);
				if (IsTourney)
				{
					objBaseGameTable?.NotifyPlayerControl(0, "TOURNAMENTSTRINGFORMAT", "TOURNAMENTSTRINGFORMAT");
				}
				SwipeUpGeasture.Swiped += SwipeGestureRecognizer_Swiped;
				MainGridLayout.GestureRecognizers.Add(SwipeUpGeasture);
				HideActionControlButtons();
				try
				{
					if (!objGameTablesViewModel.objAsyncSocketClient.Connected)
					{
						await Navigation.PopModalAsync();
						OnReloadTable();
					}
				}
				catch (Exception ex)
				{
					ModCommon.TraceLog("Error GameTable InitializeComponent " + ex.Message + ex.StackTrace);
				}
				objGameTablesViewModel.SetAnimationDuration(false);
			}
			catch (Exception ex2)
			{
				await Navigation.PopModalAsync();
				OnReloadTable();
				ModCommon.TraceLog("Error Gametable InitializeComponent" + ex2.Message);
			}
		}
	}
}
