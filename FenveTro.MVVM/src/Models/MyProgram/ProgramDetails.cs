/*
 * Holds one user's program record for binding. Setting the relative thumbnail URL also fills in
 * the full URL through DownloadHelper.GetImageUrl, so the two stay paired. Only replacing
 * UserProgramWeeks raises a change notification; the scalar properties are plain auto-properties.
 */
using FenveTro.MVVM.Helpers;
using MvvmCross.ViewModels;
using System.Collections.ObjectModel;

namespace FenveTro.MVVM.Models.MyProgram
{
    public class ProgramDetails : MvxViewModel
    {
        #region Properties
        public int Id { get; set; }
        public int UserId { get; set; }
        public int ProgramId { get; set; }
        public string ProgramName { get; set; }
        public int FitnessLevelId { get; set; }
        public int FitnessLevelDifficulty { get; set; }
        public bool IsActive { get; set; }
        public int UserRoleId { get; set; }
        public int ProgramLength { get; set; }
        public bool IsCompleted { get; set; }
        public string ProgramButtonFullThumbnailUrl { get; set; }
        /// <summary>
        /// Writing this public field directly skips the setter below, so
        /// ProgramButtonFullThumbnailUrl is not recomputed.
        /// </summary>
        public string programButtonThumbnailUrl;
        public string ProgramButtonThumbnailUrl
        {
            get { return programButtonThumbnailUrl; }
            set
            {
                programButtonThumbnailUrl = value;
                // Reads back the value just stored, so a later direct write to
                // ProgramButtonFullThumbnailUrl lasts only until this property is set again.
                ProgramButtonFullThumbnailUrl = DownloadHelper.GetImageUrl(ProgramButtonThumbnailUrl);

            }
        }

        private ObservableCollection<UserProgramWeeks> userProgramWeeks;
        public ObservableCollection<UserProgramWeeks> UserProgramWeeks
        {
            get { return userProgramWeeks; }
            set
            {
                userProgramWeeks = value;
                RaisePropertyChanged(() => this.UserProgramWeeks);
            }
        }
        #endregion

        #region Constructor
        public ProgramDetails()
        {
        }
        #endregion

       
    }
}
