/*
 * Supplies a fixed in-memory list of twelve checklist items for the lobby filter view, each
 * starting unchecked. DataFactory.GetItems builds the list, and ItemObj.ImageCheckBox turns each
 * item's IsDone flag into an image key.
 */
using RedPoker.Helpers;
using TelviVia.Models;
using TelviVia.Services;
using Rg.Plugins.Popup.Extensions;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static TelviVia.Models.Select_Filter_Data.TournamentData;

namespace TelviVia.Views.Menu
{
    public partial class MainLobbyFilters : ContentView
    {

        internal class DataFactory
        {
            /// <summary>
            /// Builds a new list and new items on every call, so changing IsDone in one result does
            /// not affect lists from other calls.
            /// </summary>
            public List<ItemObj> GetItems()
            {
                // Ids run from 1 to 12 in list order, and some names keep a trailing space.
                List<ItemObj> templist = new List<ItemObj>()
                {
                    new ItemObj{ Id =1 , Name = "Isabelle ", IsDone=false},
                    new ItemObj{ Id =2 , Name = "Ernesto", IsDone=false},
                    new ItemObj{ Id =3 , Name = "Imani", IsDone=false},
                    new ItemObj{ Id =4 , Name = "Sariah", IsDone=false},
                    new ItemObj{ Id =5 , Name = "Colten", IsDone=false},
                    new ItemObj{ Id =6 , Name = "Marissa ", IsDone=false},
                    new ItemObj{ Id =7 , Name = "Byron",     IsDone=false},
                    new ItemObj{ Id =8 , Name  = "Milagros",  IsDone=false},
                    new ItemObj{ Id =9 , Name  = "Tiara",     IsDone=false},
                    new ItemObj{ Id =10 , Name = "Josephine", IsDone=false},
                    new ItemObj{ Id =11 , Name = "Giada",     IsDone=false},
                    new ItemObj{ Id =12 , Name = "Taniyah",   IsDone=false}
                };
                return templist;
            }
        }

        public class ItemObj
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public bool IsDone { get; set; }
            /// <summary>
            /// Has no setter and is worked out on each read, so IsDone true gives "Check" and false
            /// gives "Uncheck".
            /// </summary>
            public string ImageCheckBox
            {

                get
                {
                    if (IsDone == true)
                        return "Check";
                    else
                        return "Uncheck";
                }

            }

        }


    }


}
