/*
 * Describes one day within a user's program: its number, date and labels, whether it is past or
 * current, and its videos. Only replacing UserProgramVideos raises a change notification; bindings
 * see changes to the other properties only when they next read them.
 */
using System;
using System.Collections.ObjectModel;
using MvvmCross.ViewModels;

namespace FenveTro.MVVM.Models.MyProgram
{
    public class UserProgramDays : MvxViewModel
    {
        #region Backing Fields
        private ObservableCollection<UserProgramVideos> userProgramVideos;
        #endregion

        public int DayNumber { get; set; }
        public DateTime DayAsDate { get; set; }
        public string DayAsString { get; set; }
        public string DayAbbreviation { get; set; }
        public bool IsPassed { get; set; }
        public bool IsCurrent { get; set; }
        public ObservableCollection<UserProgramVideos> UserProgramVideos
        {
            get { return userProgramVideos; }
            set
            {
                userProgramVideos = value;
                RaisePropertyChanged(() => this.UserProgramVideos);
            }
        }
        #region Constructor
        public UserProgramDays()
        {
        }
        #endregion
    }
}
