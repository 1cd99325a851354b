/*
 * Returns the negated watch flag for the current role, so it is true when that role may not watch.
 * A null parameter or an unrecognised role still yields true, not false.
 */
using FenveTro.MVVM;
using FenveTro.MVVM.Models;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace FenveTro.Android
{
	public class CanSeeValueConverter : MvxValueConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var objModel = (IViewPermissions)parameter;
			var result = true;
			var role = SecurityContext.UserRoleType;			
			// With a null parameter every branch is skipped and the default true is returned.
			if (objModel != null)
			{
				if (role.Equals("Subscriber"))
				{
					result = !objModel.SubsCanWatch;
				}
				else if (role.Equals("Trial"))
				{
					result = !objModel.TrialCanWatch;
				}
				else if (role.Equals("Expired"))
				{
					result = !objModel.ExpCanWatch;
				}
				else if (role.Equals("Military"))
				{
					result = !objModel.MilitaryCanWatch;
				}				
			}
			return result;
		}
	}
}
