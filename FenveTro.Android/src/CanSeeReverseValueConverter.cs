/*
 * Returns the current role's watch flag from the IViewPermissions parameter unchanged, so the
 * element shows when that role may watch. A null parameter or any other role yields true.
 */
using System;
using System.Globalization;
using FenveTro.MVVM;
using FenveTro.MVVM.Models;
using MvvmCross.Converters;

namespace FenveTro.Android
{
	public class CanSeeReverseValueConverter : MvxValueConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var objModel = (IViewPermissions)parameter;
			var result = true;
			var role = SecurityContext.UserRoleType;
			if (objModel != null)
			{
				// Exact, case-sensitive match against the four known role names, checked in this
				// order.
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
