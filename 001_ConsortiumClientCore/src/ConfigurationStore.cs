/*
 * Keeps configuration as a string-to-string dictionary and offers typed getters and setters that
 * parse or format those strings on each call. Every typed setter routes through SetString, and
 * Append merges whole dictionaries. Both paths honour LogChanges, logging each change with any
 * password-like key shown as [REDACTED]. Getters return a default for a missing key.
 * GetValueByName lets binding code read a value by name and requested type through the same
 * getters.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Consortium.Client.Core.Utility;
using Newtonsoft.Json;

namespace Consortium.Client.Core
{
    public class ConfigurationStore : IConfiguration, IBindingValueContainer
    {
        /// <summary>
        /// Only the second constructor sets this; the parameterless one leaves it null.
        /// </summary>
        private readonly Utility.ILogger m_logger;

        /// <summary>
        /// IsRedacted matches these as case-insensitive substrings, so a key like UserPassword is
        /// also hidden in logs.
        /// </summary>
        private readonly string[] c_redactedConfigNames =
        {
            "password"
        };

        public Dictionary<string, string> Properties { get; private set; }
        public bool LogChanges { get; set;}

        #region Construction

        public ConfigurationStore()
        {
            Properties = new Dictionary<string, string>();
            LogChanges = false;
        }

        /// <summary>
        /// LogChanges is false at this point, so copying the initial configuration is not logged.
        /// </summary>
        public ConfigurationStore(IConfiguration configuration, ILogger logger)
        {
            m_logger = logger;
            Properties = new Dictionary<string, string>();
            Append(configuration);
        }

        #endregion

        #region Public Methods

        public void ClearAll()
        {
            if (Properties != null)
                Properties.Clear();

            if(LogChanges)
                m_logger.Info("Configuration Cleared");
        }

        public bool HasValue(string key)
        {
            return (Properties != null && Properties.ContainsKey(key));
        }

        /// <summary>
        /// A null configuration is ignored, as is a null dictionary in the overload below.
        /// </summary>
        public void Append(IConfiguration configuration)
        {
            if (configuration != null)
                Append(configuration.Properties);
        }

        /// <summary>
        /// Later values overwrite existing keys. With LogChanges on, all changes go into one
        /// combined log line, each marked Update or Set, and nothing is logged for an empty input.
        /// </summary>
        public void Append(IDictionary<string, string> properties)
        {
            if (properties == null)
                return;

            if (LogChanges)
            {
                var sb = new StringBuilder();
                foreach (var kvp in properties)
                {
                    if (Properties.ContainsKey(kvp.Key))
                    {
                        Properties[kvp.Key] = kvp.Value;
                        if (IsRedacted(kvp.Key))
                            sb.Append("Update:" + kvp.Key + "=[REDACTED] ");
                        else
                            sb.Append("Update:" + kvp.Key + "=" + kvp.Value + " ");
                    }
                    else
                    {
                        if (IsRedacted(kvp.Key))
                            sb.Append("Set:" + kvp.Key + "=[REDACTED] ");
                        else
                            sb.Append("Set:" + kvp.Key + "=" + kvp.Value + " ");

                        Properties.Add(kvp.Key, kvp.Value);
                    }
                }

                if(!string.IsNullOrWhiteSpace(sb.ToString()))
                    m_logger.Info("Config Changes: " + sb.ToString());
            }
            else
            {
                foreach (var kvp in properties)
                {
                    // Indexer assignment adds or overwrites, so a repeated key just replaces the
                    // old value.
                    Properties[kvp.Key] = kvp.Value;
                }
            }
        }

        #region String
        /// <summary>
        /// A missing key gives an empty string rather than null.
        /// </summary>
        public string GetString(string key)
        {
            if (!Properties.ContainsKey(key))
                return string.Empty;

            return Properties[key];
        }

        /// <summary>
        /// An empty stored value is treated like a missing key and also yields defaultValue.
        /// </summary>
        public string GetString(string key, string defaultValue)
        {
            var s = GetString(key);
            if (string.IsNullOrEmpty(s))
                return defaultValue;

            return s;
        }

        /// <summary>
        /// Only the logged text is redacted; the real value is stored.
        /// </summary>
        public void SetString(string key, string value)
        {
            if (LogChanges)
            {
                var loggedValue = IsRedacted(key) ? "[REDACTED]" : value;
                if (Properties.ContainsKey(key))
                {
                    m_logger.Info("Config Changes: Set:"  + key + "=" + loggedValue);
                    Properties[key] = value;
                }
                else
                {
                    m_logger.Info("Config Changes: Add:" + key + "=" + loggedValue);
                    Properties.Add(key, value);
                }
            }
            else
            {
                Properties[key] = value;
            }
        }
        #endregion

        #region Integer
        public int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        /// <summary>
        /// int.Parse throws FormatException for a stored value that is not an integer; only a
        /// missing key yields the default.
        /// </summary>
        public int GetInt(string key, int defaultValue)
        {
            if (!Properties.ContainsKey(key))
                return defaultValue;

            return int.Parse(Properties[key]);
        }

        public void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }
        #endregion

        #region Bool
        public bool GetBoolean(string key)
        {
            return GetBoolean(key, false);
        }

        /// <summary>
        /// Unlike GetInt, an unparseable value such as "yes" falls back to defaultValue instead of
        /// throwing.
        /// </summary>
        public bool GetBoolean(string key, bool defaultValue)
        {
            if (!Properties.ContainsKey(key))
                return defaultValue;

            var result = false;
            bool isBool = bool.TryParse(Properties[key], out result);

            if (!isBool)
                return defaultValue;
            else
                return result;
        }

        public void SetBoolean(string key, bool value)
        {
            // Written in lower case, which both bool.TryParse and the JSON reader in GetObject
            // accept.
            string valueText = value ? "true" : "false";
            SetString(key, valueText);
        }
        #endregion

        #region Float
        public float GetFloat(string key)
        {
            return GetFloat(key, 0f);
        }

        public float GetFloat(string key, float defaultValue)
        {
            if (!Properties.ContainsKey(key))
                return defaultValue;

            // Tries the current culture first, then the invariant one. In a culture with comma
            // decimals, "1.5" fails the first parse because NumberStyles.Float allows no group
            // separator, and the retry reads it as 1.5. A value that fails both throws.
            try
            {
                return float.Parse(Properties[key], NumberStyles.Float);
            }
            catch (FormatException)
            {
                // NOTE: If float.Parse fails, use the invariant culture setting to handle `.` decimal separator.
                return float.Parse(Properties[key], CultureInfo.InvariantCulture.NumberFormat);
            }
        }

        public void SetFloat(string key, float value)
        {
            // Formatted in the current culture, which is the culture GetFloat tries first.
            SetString(key, value.ToString());
        }
        #endregion

        #region Double
        public double GetDouble(string key)
        {
            return GetDouble(key, 0.0);
        }

        public double GetDouble(string key, double defaultValue)
        {
            if (!Properties.ContainsKey(key))
                return defaultValue;

            try
            {
                return double.Parse(Properties[key], NumberStyles.Float);
            }
            catch (FormatException)
            {
                return double.Parse(Properties[key], CultureInfo.InvariantCulture.NumberFormat);
            }
        }

        public void SetDouble(string key, double value)
        {
            SetString(key, value.ToString());
        }
        #endregion

        #region Decimal
        public decimal GetDecimal(string key)
        {
            return GetDecimal(key, 0m);
        }

        public decimal GetDecimal(string key, decimal defaultValue)
        {
            if (!Properties.ContainsKey(key))
                return defaultValue;

            try
            {
                return decimal.Parse(Properties[key], NumberStyles.Float);
            }
            catch (FormatException)
            {
                return decimal.Parse(Properties[key], CultureInfo.InvariantCulture.NumberFormat);
            }
        }

        public void SetDecimal(string key, decimal value)
        {
            SetString(key, value.ToString());
        }
        #endregion

        #region Object
        public void SetObject<T>(string key, T value)
        {
            // Stored as JSON text so that GetObject can deserialise it.
            SetString(key, JsonConvert.SerializeObject(value));
        }

        public T GetObject<T>(string key)
        {
            return GetObject<T>(key, default(T));
        }

        /// <summary>
        /// The on/off mapping applies only when the default is a bool, including the false passed
        /// by GetObject&lt;bool&gt;(key). Matching ignores case and surrounding spaces, and every
        /// other value reaches the JSON reader as stored.
        /// </summary>
        public T GetObject<T>(string key, T defaultValue)
        {
            if (!Properties.ContainsKey(key))
                return defaultValue;

            var vaule = GetString(key);

            // come models define YesNo or On/Off alias for a boolean config value, the below will normalise equivalent
            // boolean encodings to a boolean value rather than true / 'false';
            if (defaultValue is bool)
            {
                vaule = vaule.ToLower();
                if (vaule.Trim().Equals("on"))
                    vaule = "true";
                else if (vaule.Trim().Equals("off"))
                    vaule = "false";
            }

            return JsonConvert.DeserializeObject<T>(vaule);
        }
        #endregion

        #endregion

        #region IBindingValueContainer implementation

        /// <summary>
        /// Returns only the keys that are found; unknown keys are skipped and logged as warnings
        /// when a logger exists. A key listed twice makes Dictionary.Add throw.
        /// </summary>
        public IDictionary<string, string> GetList(List<string> keys)
        {
            var dict = new Dictionary<string, string>(keys.Count);

            foreach (var key in keys)
            {
                string value;

                if (Properties.TryGetValue(key, out value))
                    dict.Add(key, value);
                else if (m_logger != null)
                    m_logger.Warn("Unknown Configuration Item: " + key);
            }

            return dict;
        }

        /// <summary>
        /// Dispatches on the exact requested type to the one-argument getters, so a missing name
        /// yields 0, false or an empty string. PropertySource passes a converter's SourceType here,
        /// so a BoolToFloatConverter binding reads through GetBoolean. Any other type throws.
        /// </summary>
        public object GetValueByName(string name, Type requestType)
        {
            if (requestType == typeof(int))
            {
                return GetInt(name);
            }

            if (requestType == typeof(bool))
            {
                return GetBoolean(name);
            }

            if (requestType == typeof(float))
            {
                return GetFloat(name);
            }

            if (requestType == typeof(double))
            {
                return GetDouble(name);
            }

            if (requestType == typeof(decimal))
            {
                return GetDecimal(name);
            }

            if (requestType == typeof(string))
            {
                return GetString(name);
            }

            throw new NotSupportedException(string.Format("Cannot bind from configuration value to type {0}", requestType.Name));
        }

        #endregion

        /// <summary>
        /// Upper-cases both sides before the substring test; a null key is never redacted.
        /// </summary>
        protected bool IsRedacted(string keyName)
        {
            if (keyName != null)
            {
                foreach (var redactedName in c_redactedConfigNames)
                {
                    if (keyName.ToUpper().Contains(redactedName.ToUpper()))
                        return true;
                }
            }

            return false;
        }
    }
}
