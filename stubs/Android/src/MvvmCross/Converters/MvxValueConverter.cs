// Stand-in for MvvmCross's value converters (MvvmCross.Converters: IMvxValueConverter, MvxValueConverter,
// MvxValueConverter<TFrom, TTo>, IMvxValueConverterRegistry): converters turn view-model values into view values;
// the setup registers every converter of the app under its name less "ValueConverter" / "Converter".
using System;
using System.Collections.Generic;
using System.Globalization;

namespace MvvmCross.Converters
{
    public interface IMvxValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public abstract class MvxValueConverter : IMvxValueConverter
    {
        /// <summary>Answers UnsetValue (no conversion) unless overridden.</summary>
        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture) => UnsetValue;

        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => UnsetValue;

        /// <summary>The value that means "no value" to a binding.</summary>
        public static readonly object UnsetValue = new object();
    }

    public abstract class MvxValueConverter<TFrom, TTo> : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            Convert((TFrom)value, targetType, parameter, culture);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            ConvertBack((TTo)value, targetType, parameter, culture);

        protected virtual TTo Convert(TFrom value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();

        protected virtual TFrom ConvertBack(TTo value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }

    public interface IMvxValueConverterRegistry
    {
        void AddOrOverwrite(string name, IMvxValueConverter converter);

        /// <summary>The converter registered under the name, or null.</summary>
        IMvxValueConverter Find(string name);
    }

    public class MvxValueConverterRegistry : IMvxValueConverterRegistry
    {
        readonly Dictionary<string, IMvxValueConverter> converters = new Dictionary<string, IMvxValueConverter>();

        public void AddOrOverwrite(string name, IMvxValueConverter converter) => converters[name] = converter;

        public IMvxValueConverter Find(string name) => converters.TryGetValue(name, out var converter) ? converter : null;
    }
}
