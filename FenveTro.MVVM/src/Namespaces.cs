// Namespaces that first-commit files import although none of their types is in this version.
namespace FenveTro.MVVM.Interfaces
{
}

namespace FenveTro.MVVM.Models.ProgramWorkoutModels
{
}
