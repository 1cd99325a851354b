/*
 * Holds one program's data for display, and hands its two commands to bindings. Each command is
 * built on first read and cached, and publishes a message that carries the model itself.
 */
using System.Collections.Generic;
using FenveTro.MVVM.Messages;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Models
{
    /// <summary>
    /// A program the user can switch to. Its commands publish OpenDialogMessage (choose it) and
    /// OpenVideoMessage (play its preview) for the program selection screen.
    /// </summary>
    public class DefaultWorkoutProgramModel
    {
        /// <summary>
        /// Cached so that every read of SelectCommand returns the same instance.
        /// </summary>
        private IMvxCommand selectCommand;
        private IMvxCommand playVideoCommand;

        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string ImageUrl { get; set; }
        public string VideoUrl { get; set; }
        public string MobileVideoUrl { get; set; }
        public int FitnessLevelId { get; set; }
        public int FitnessLevelDifficulty { get; set; }
        /// <summary>
        /// Starts empty rather than null, unless a caller assigns null.
        /// </summary>
        public List<long> CategoryIds { get; set; } = new List<long>();

        /// <summary>
        /// Empty text when Name is null, so a binding never gets null.
        /// </summary>
        public string FormattedName => Name?.ToUpper() ?? string.Empty;

        /// <summary>
        /// The messenger is looked up only when the command runs, so the IoC container must have it
        /// registered by then. The model is passed both as sender and as content.
        /// </summary>
        public IMvxCommand SelectCommand => selectCommand ??= new MvxCommand(() => Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new OpenDialogMessage(this, this)));

        public IMvxCommand PlayVideoCommand => playVideoCommand ??= new MvxCommand(() => Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new OpenVideoMessage(this, this)));
    }
}
