/*
 * Decides whether a button is shown from the current user's role and the per-role watch flags on
 * the parameter. It is hidden on TV devices when the parameter is a VideoResult with a VideosVM.
 * An unknown role or a null parameter leaves it visible.
 */
using FenveTro.MVVM;
using FenveTro.MVVM.Models;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace FenveTro.Android
{
    public class CanSeeAtmpButtonConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter must implement IViewPermissions or be null; any other type throws
            // here.
            var objModel = (IViewPermissions)parameter;

            try
            {
                // For non-VideoResult or null parameters this line throws, and the empty catch
                // treats that as "not a TV video" and continues to the role check.
                if (((VideoResult)parameter).VideosVM != null && Microsoft.Maui.Devices.DeviceInfo.Idiom == Microsoft.Maui.Devices.DeviceIdiom.TV)
                {
                    return false;
                }
            }
            catch 
            {
                
            }

            var result = true;
            var role = SecurityContext.UserRoleType;            
            if (objModel != null)
            {
                // Role names are compared case-sensitively. A role outside these four keeps the
                // default true.
                if (role.Equals("Subscriber"))
                {
                    result = objModel.SubsCanWatch;
                }
                else if (role.Equals("Trial"))
                {
                    result = objModel.TrialCanWatch;
                }
                else if (role.Equals("Expired"))
                {
                    result = objModel.ExpCanWatch;
                }
                else if (role.Equals("Military"))
                {
                    result = objModel.MilitaryCanWatch;
                }
            }
            return result;
        }
    }
}
