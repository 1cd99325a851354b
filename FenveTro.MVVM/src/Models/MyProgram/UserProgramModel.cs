/*
 * Top-level model for a user's program screen, wrapping a ProgramDetails that raises a change
 * notification when replaced. It also holds a completion flag, programs that can be updated, a
 * warning message and the user's fitness level, none of which notify.
 */
using System.Collections.Generic;
using MvvmCross.ViewModels;

namespace FenveTro.MVVM.Models.MyProgram
{
    public class UserProgramModel : MvxViewModel
    {
        #region Backing Fields
        private ProgramDetails programDetails;
        #endregion


        #region Properties
        public bool IsProgramCompleted { get; set; }
        public List<DefaultWorkoutProgramModel> UpdatablePrograms { get; set; }
        public string UserWarningMessage { get; set; }

        public ProgramDetails ProgramDetails
        {
            get { return programDetails; }
            set
            {
                programDetails = value;
                RaisePropertyChanged(() => this.ProgramDetails);
            }
        }

        public string UserFitnessLevelName { get; set; }
        public int UserFitnessLevelDifficulty { get; set; }
        #endregion

        #region Constructor 
        public UserProgramModel()
        {
        }
        #endregion


    }
}
