/*
 * Wraps a list of ProgramListModel entries in one container object.
 */
using System.Collections.Generic;

namespace FenveTro.MVVM.Models
{
    public class ProgramsModel
    {
        public List<ProgramListModel> ProgramList { get; set; }
    }
}
