/*
 * Builds the note text for one pain measurement type. The integer parameter picks notes out of a
 * PainMeasurementModel, and GetUserNote formats them with their local dates and joins them with
 * newlines. When that text is blank, a fixed prompt to add a note is returned instead.
 */
using FenveTro.MVVM.Models;
using MvvmCross.Converters;
using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace FenveTro.Android
{
    public class NoteTextValueConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int typeId;
            string noteText = "";
            PainMeasurementModel measurementModel = value as PainMeasurementModel;
            // A value of another type or a non-integer parameter returns empty text, not the
            // prompt.
            if (measurementModel != null && Int32.TryParse(parameter.ToString(), out typeId))
            {
                MeasurementBaseModel measurementSource = measurementModel.Measurements.FirstOrDefault(
                    x => x.Measurement.MeasurementTypeId == typeId);
                // Gathers notes with the matching type id from every measurement's note list; they
                // are used only when no measurement of that type exists.
                var notesModel = measurementModel.Measurements
                    .SelectMany(x => x.NoteList)
                    .Where(y => y.MeasurementTypeId == typeId)
                    .ToList();
                if (measurementSource != null)
                {
                    noteText = GetUserNote(measurementSource.NoteList);
                }
                else if (notesModel != null)
                {
                    noteText = GetUserNote(notesModel);
                }
            }
            else
            {
                return "";
            }
            if (String.IsNullOrWhiteSpace(noteText))
            {
                noteText =
                    "Use the Add Note feature to describe more about your injury or pain. For example, if your physician diagnosed you with ruptured discs in your back. Please be specific.";    
            }
            return noteText;
        }
        /// <summary>
        /// Each note becomes its creation date, a newline, then the note text, and entries are
        /// separated by a single newline. A null or empty list returns an empty string.
        /// </summary>
        public string GetUserNote(System.Collections.Generic.List<MeasurementUserNoteModel> NoteList)
        {
            var note = new StringBuilder();
            if (NoteList != null && NoteList.Count > 0)
            {
                foreach (var item in NoteList)
                {
                    // CreatedOn is treated as UTC and shifted to the device's local time zone
                    // before it is formatted.
                    var notedDate = TimeZoneInfo.ConvertTimeFromUtc(item.CreatedOn, TimeZoneInfo.Local);
                    // The invariant culture keeps the MM/dd/yyyy pattern fixed regardless of the
                    // device locale.
                    string addNote = string.Format("{0}:\n{1}", notedDate.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture), item.Note);

                    if (note.Length > 0)
                    {
                        note.Append("\n" + addNote);
                    }
                    else
                    {
                        note = new StringBuilder(addNote);
                    }
                }
            }
            return note.ToString();
        }
    }
}
