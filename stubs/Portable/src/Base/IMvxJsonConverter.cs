// Stand-in for MvvmCross's JSON converter contract (MvvmCross.Base.IMvxJsonConverter); the app
// registers its own implementation.
using System;

namespace MvvmCross.Base
{
    public interface IMvxJsonConverter
    {
        string SerializeObject(object toSerialise);
        T DeserializeObject<T>(string inputText);
        object DeserializeObject(Type type, string inputText);
    }
}
