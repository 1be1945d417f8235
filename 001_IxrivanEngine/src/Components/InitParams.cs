using System.Collections.Generic;

namespace Ixrivan.Engine.Components
{
    /// <summary>
    /// The named parameters a bunch was made with.
    /// </summary>
    public interface IInitParams
    {
        void SetParam(Bunch bunch, string name, object value);

        /// <summary>
        /// The value set under the name for the bunch, or the type's default.
        /// </summary>
        T GetParam<T>(Bunch bunch, string name);
    }

    public class InitParams : IInitParams
    {
        private readonly Dictionary<Bunch, Dictionary<string, object>> _params = new Dictionary<Bunch, Dictionary<string, object>>();

        public void SetParam(Bunch bunch, string name, object value)
        {
            Dictionary<string, object> values;
            if (!_params.TryGetValue(bunch, out values))
                _params[bunch] = values = new Dictionary<string, object>();
            values[name] = value;
        }

        public T GetParam<T>(Bunch bunch, string name)
        {
            Dictionary<string, object> values;
            object value;
            if (_params.TryGetValue(bunch, out values) && values.TryGetValue(name, out value) && value is T)
                return (T)value;
            return default(T);
        }
    }
}
