using System;
using MvvmCross.Base;
using Newtonsoft.Json;

namespace FenveTro.Android
{
    /// <summary>
    /// JSON for the services and navigation parameters (Newtonsoft.Json): the model's PascalCase names as they are, any
    /// case when reading; read collections replace the ones a model creates; parent links are not written back.
    /// </summary>
    public class MyJsonConverter : IMvxJsonConverter
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore
        };

        public string SerializeObject(object toSerialise)
        {
            return JsonConvert.SerializeObject(toSerialise, Settings);
        }

        public T DeserializeObject<T>(string inputText)
        {
            return JsonConvert.DeserializeObject<T>(inputText, Settings);
        }

        public object DeserializeObject(Type type, string inputText)
        {
            return JsonConvert.DeserializeObject(inputText, type, Settings);
        }
    }
}
