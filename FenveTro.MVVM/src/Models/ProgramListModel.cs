/*
 * Holds one workout program as shown in a program list, with its weeks and updatable programs, and
 * maps a fitness difficulty level from 1 to 5 either to an icon color name or to a hex color
 * string.
 */
using FenveTro.MVVM.Helpers;
using MvvmCross;
using System;
using System.Collections.Generic;

namespace FenveTro.MVVM.Models
{
    public class ProgramListModel
    {
        public bool IsProgramCompleted { get; set; }
        
        public int Id { get; set; }
        public int UserId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string ImageUrl { get; set; }
        public string VideoUrl { get; set; }
        public string MobileVideoUrl { get; set; }
        public int ProgramId { get; set; }
        public int FitnessLevelId { get; set; }
        public int FitnessLevelDifficulty { get; set; }
        public bool IsActive { get; set; }
        public bool IsDefault { get; set; }
        public bool IsSubscriberUsingTrialProgram { get; set; }
        public int UserTypeId { get; set; }
        public DateTime CreatedOn { get; set; }
        public int CreatedBy { get; set; }
        public DateTime? ModifiedOn { get; set; }
        public int? ModifiedBy { get; set; }
        public byte[] Timestamp { get; set; }
        public string BtnImageUrl { get; set; }
        public List<Models.ProgramListWeekModel> UserProgramWeeks { get; set; }
        public List<DefaultWorkoutProgramModel> UpdatablePrograms { get; set; }
        /// <summary>
        /// Works from the argument, not from FitnessLevelDifficulty. Any value outside 1 to 5,
        /// including 0 or a negative number, falls back to "green", the same as level 1.
        /// </summary>
        public string GetDifficultyIconName(int difficulty)
        {
            return difficulty switch
            {
                1 => "green",
                2 => "blue",
                3 => "yellow",
                4 => "orange",
                5 => "red",
                _ => "green",
            };
        }
        /// <summary>
        /// Works from FitnessLevelDifficulty. For example, level 3 gives "#d4b62b". Any level
        /// outside 1 to 5 yields "#1DA80F", which is a different string from level 1's value.
        /// </summary>
        public string GetDifficultyHexColorCode()
        {
            string colorCode = FitnessLevelDifficulty switch
            {
                1 => "26a820",
                2 => "1b8cfa",
                3 => "d4b62b",
                4 => "ff500a",
                5 => "c41a2e",
                _ => "1DA80F",
            };
            // Each case holds only the six hex digits, so the "#" prefix is added once here.
            return "#" + colorCode;
        }
    }

}
