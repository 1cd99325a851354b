/*
 * Picks a background drawable for a row based on the binding parameter's type. Program videos get
 * orange, grey or blue variants depending on day state and completion. Dashboard rows get orange
 * or alternating greys. Messages get a fixed message background. Every drawable comes from
 * Session.
 */
using System;
using System.Globalization;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.Models.MyProgram;
using MvvmCross.Converters;

namespace FenveTro.Android
{
	public class BarBackgroundValueConverter : MvxValueConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The parameter must be non-null. Types are matched exactly, so subclasses of these
			// models fall through to the final null.
			if (parameter.GetType() == typeof(UserProgramVideos))
			{
				var isSelected = (bool)value;
				var selectedItem = (UserProgramVideos)parameter;

				var createdOn = selectedItem.CreatedOn;
				var dayCount = (DateTime.Now.Date - createdOn.Date).Days;
				var dayOfWeek = dayCount % 7 + (int)createdOn.DayOfWeek;
				var currentDayInWeek = dayOfWeek % 7;
				var weekNumber = dayCount / 7 + 1;

				if ((dayOfWeek) > 6) weekNumber++;

				var isVideoDayPassed = selectedItem.UserProgramDays.IsPassed;
				
				var isCurrent = selectedItem.UserProgramDays.IsCurrent;

				// The current day wins over completion. A passed day switches to the locked
				// variant only when the bound value is true; completion status None picks the grey
				// family, anything else the blue family.
				if (isCurrent)
				{
					return Session.OrangeLine;
				}
				else if (selectedItem.CompletionStatus == WorkoutCompletionStatusEnum.None)
				{
					if (isVideoDayPassed && isSelected) return Session.GreyLargeLocked;
					else return Session.GreyLarge;
				}
				else if(isVideoDayPassed && isSelected) return Session.BlueLargeLocked;
				else return Session.BlueLarge;
			}
			else if (parameter.GetType() == typeof(DashboardProgramVideoModel))
			{
				var day = (int)value;
				var selectedItem = (DashboardProgramVideoModel)parameter;

				// Orange needs today's weekday to equal the row's Day and the bound value to
				// differ from 5. Otherwise rows alternate: even Day gets dark grey, odd Day gets
				// header grey.
				if (IsCurrentDay(selectedItem.Day, DateTime.Now) && day != 5)
				{
					return Session.OrangeLine;
				}
				else if (selectedItem.Day % 2 == 0)
				{
					return Session.GreyDark;
				}
				else return Session.GreyHeader;
			}
			else if(parameter.GetType() == typeof(MessageModel))
			{
				return Session.MsgBg;
			}
			return null;
		}

		public bool IsCurrentDay(int dayOfWeek, DateTime now)
		{
			var day = (int)now.DayOfWeek;
			return day == dayOfWeek;
		}

		public string CurrentDay(bool isCurrentWeek, bool isCurrentDay, string additional)
		{
			// The non-short-circuit & evaluates both flags. "dayCurrent" is returned only when
			// both are true; otherwise the caller's string is returned.
			return isCurrentDay & isCurrentWeek ? "dayCurrent" : additional;
		}
	}
}
