/*
 * Picks a status integer for a dashboard program video, based on role permission and completion.
 */
using System;
using System.Globalization;
using FenveTro.MVVM;
using FenveTro.MVVM.Models;
using MvvmCross.Converters;

namespace FenveTro.Android
{
	public class LockedImageDashboardValueConverter : MvxValueConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var model = (DashboardProgramVideoModel)parameter;
			if (model == null) return 0;

			// && binds tighter than ||, so each role name is paired only with its own watch flag.
			if (SecurityContext.UserRoleType.Equals("Subscriber") && model.SubsCanWatch ||
				SecurityContext.UserRoleType.Equals("Trial") && model.TrialCanWatch ||
				SecurityContext.UserRoleType.Equals("Expired") && model.ExpCanWatch ||
                SecurityContext.UserRoleType.Equals("Military") && model.MilitaryCanWatch)
			{
				// Rows the role can watch show one of two constants for IsCompleted 1 or 2, and 0
				// for anything else.
				switch (model.IsCompleted)
				{
					case 1:
						return 2131231813;
					case 2:
						return 2131231065;
					default:
						return 0;
				}
			}
			else if (model.IsCompleted != -1)
			{
				// Rows the role cannot watch get this constant unless IsCompleted is -1. A null
				// model returns 0 earlier.
				return 2131231639;
			}
			return 0;
		}
	}
}
