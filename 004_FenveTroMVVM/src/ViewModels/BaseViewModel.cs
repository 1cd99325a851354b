using System;
using System.Collections.Generic;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Helpers;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>
    /// Base of the app's view models. The services are looked up in Mvx.IoCProvider when read
    /// (null while none is registered), so a view model can be created before setup.
    /// </summary>
    public class BaseViewModel : MvxViewModel<object>
    {
        private bool hasException;

        /// <summary>The navigation parameter as name/value strings, filled by Prepare(object); names match in any case.</summary>
        protected Dictionary<string, string> dictionaryParams = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public IDatabaseService DBService => Service<IDatabaseService>();

        public IMvxJsonConverter JsonBaseConverter => Service<IMvxJsonConverter>();

        public IMvxNavigationService NavigationService => Service<IMvxNavigationService>();

        /// <summary>Set when the last service call of the view model failed.</summary>
        public bool HasException
        {
            get => hasException;
            set => SetProperty(ref hasException, value);
        }

        /// <summary>
        /// Reads the parameter's public values into dictionaryParams by a JSON round trip through
        /// the registered IMvxJsonConverter; without one, or for a parameter it cannot read, the
        /// dictionary stays empty.
        /// </summary>
        public override void Prepare(object parameter)
        {
            dictionaryParams.Clear();
            var json = JsonBaseConverter;
            if (parameter == null || json == null)
                return;
            try
            {
                var values = json.DeserializeObject<Dictionary<string, string>>(json.SerializeObject(parameter));
                foreach (var value in values)
                    dictionaryParams[value.Key] = value.Value;
            }
            catch (Exception ex)
            {
                Logger.Report(ex, severity: LoggerSeverity.Warning);
            }
        }

        private static T Service<T>() where T : class
        {
            return Mvx.IoCProvider != null && Mvx.IoCProvider.TryResolve(out T service) ? service : null;
        }
    

        #region Start, login and account

        #endregion

        #region Sign-up and subscriptions

        #endregion

        #region Dashboard

        #endregion

        #region Workouts

        #endregion

        #region Program, calendar and preferences

        #endregion

        #region Tracker

        #endregion

        #region Nutrition

        #endregion

        #region TV, guide, messages, settings and background jobs

        #endregion
    }
}
