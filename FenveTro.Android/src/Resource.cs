/*
 * Exposes the generated resource constants in this namespace as Resource, which the
 * Resource.Drawable lookups rely on.
 */
using _Microsoft.Android.Resource.Designer;

namespace FenveTro.Android
{
    public class Resource : ResourceConstant
    { }
}
