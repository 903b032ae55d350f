using Newtonsoft.Json.Linq;

namespace VALBETRA.Core.ViewModels.Abstract
{
    /// <summary>
    /// The one parameter type of every navigation: carries any value and hands it back typed.
    /// </summary>
    public class ViewModelParameter
    {
        private readonly object _value;

        protected ViewModelParameter()
        {
        }

        public ViewModelParameter(object value)
        {
            _value = value;
        }

        /// <summary>
        /// Returns the carried value as <typeparamref name="T"/>; a value of another type is converted through its JSON form.
        /// </summary>
        public T Deserialize<T>()
        {
            if (_value is T value)
            {
                return value;
            }

            if (_value == null)
            {
                return default;
            }

            return JToken.FromObject(_value).ToObject<T>();
        }
    }
}
