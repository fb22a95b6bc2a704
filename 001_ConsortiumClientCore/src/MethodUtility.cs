/*
 * Calls methods on an object by name through reflection, filling their arguments from a JSON
 * parameter envelope. ToJsonParameters writes that envelope, with the sender's type name as From
 * and a payload as Parameters, including Json.NET type names. CallMethod reads the envelope back
 * and tries every non-abstract method with the given name. It invokes the one that maps the most
 * parameters. Any exception the invoked method throws is rethrown with its original stack trace.
 */
using Newtonsoft.Json;
using System;
using System.Reflection;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using TinyIoC;
using Consortium.Client.Core.Extensions;
using Newtonsoft.Json.Linq;
using Consortium.Client.Core.Utility;

namespace Consortium.Client.Core
{
    public static class MethodUtility
    {
        /// <summary>
        /// Envelope shape shared by ToJsonParameters and CallMethod. From holds the sender's type
        /// name, and Parameters holds the payload.
        /// </summary>
        public class ParameterObject
        {
            public string From { get; set; }
            public object Parameters { get; set; }
        }

		/// <summary>
		/// One candidate method paired with its ready-to-pass argument array.
		/// </summary>
		private class ParameterMapping
		{
			public MethodInfo Info { get; set; }

			public object[] Parameters { get; set; }
		}
			
		/// <summary>
		/// Resolved once in the static constructor, so ILogger must be resolvable from the
		/// container before MethodUtility is first used.
		/// </summary>
		static ILogger m_logger;

		static MethodUtility()
		{
			m_logger = TinyIoCContainer.Current.Resolve<ILogger>();
		}

        /// <summary>
        /// TypeNameHandling.All writes "$type" entries. CallMethod uses them to restore the
        /// payload's type, and ConfigFromMethodParameters skips them.
        /// </summary>
        public static string ToJsonParameters(object target, object parameters)
        {
            ParameterObject po = new ParameterObject { From = target.GetType().Name, Parameters = parameters };
            return JsonConvert.SerializeObject(po, 
                new JsonSerializerSettings()
                {
                    DateFormatHandling = DateFormatHandling.IsoDateFormat,
                    NullValueHandling = NullValueHandling.Include,
                    TypeNameHandling = TypeNameHandling.All,
                }
            );
        }

        /// <summary>
        /// Invokes a parameterless method if one is found, and ignores a missing method.
        /// Type.GetMethod throws AmbiguousMatchException when several overloads match.
        /// </summary>
        public static void CallSimple(object target, string methodName)
        {
            MethodInfo method = target.GetType().GetMethod(methodName, Extensions.BindingFlags.Instance | Extensions.BindingFlags.FlattenHierarchy);
            if (method != null)
            {
                try
                {
                    method.Invoke(target, null);
                }
                catch (TargetInvocationException e)
                {
                    // Rethrows the method's own exception instead of the reflection wrapper,
                    // keeping its stack trace.
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }

        public static void CallMethod(object target, string methodName, string jsonParameters)
        {
            IEnumerable<MethodInfo> methods = target.GetType().GetMethods(Extensions.BindingFlags.Instance | Extensions.BindingFlags.FlattenHierarchy).Where(m => m.Name == methodName && !m.IsAbstract);
            ParameterObject parameters = null;
            if (jsonParameters != null)
            {
                // The embedded type names let Parameters come back as its original type, so its
                // properties can be matched to method parameters by name.
                parameters = JsonConvert.DeserializeObject<ParameterObject>(jsonParameters, new JsonSerializerSettings() { TypeNameHandling = TypeNameHandling.All });
            }

            List<ParameterMapping> mappings = new List<ParameterMapping>();
            foreach (MethodInfo method in methods)
            {
                ParameterMapping info = MapParameters(method, parameters);
                if (info != null)
                {
                    mappings.Add(info);
                }
            }

            if (mappings.Any())
            {
                if (mappings.Count > 1)
                {
                    //Take best
                    mappings.Sort((p1, p2) => -(p1.Parameters.Length.CompareTo(p2.Parameters.Length)));
                }

                try
                {
                    mappings[0].Info.Invoke(target, mappings[0].Parameters);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture (e.InnerException).Throw();
                }
            }
            else if (methods.Any())
            {
                m_logger.Error("METHOD UTILITY: Failed to call method {0}:{1}, could not map paramters", target.GetType().Name, methodName);
            }
        }

        /// <summary>
        /// A method with no parameters always matches. Otherwise each parameter is filled in turn:
        /// a parameter named from gets the envelope's From; otherwise it takes a payload property
        /// with the same name and an assignable type. If neither applies and the method has exactly
        /// one parameter, the whole payload is converted to that parameter's type. Any parameter
        /// left unfilled rejects the method, which is signalled by returning null.
        /// </summary>
        private static ParameterMapping MapParameters(MethodInfo method, ParameterObject parameters)
        {
            var methodParameters = method.GetParameters().ToArray();
            int methodParameterCount = methodParameters.Count();

            if (methodParameterCount == 0)
            {
                return new ParameterMapping() { Info = method, Parameters = new object[] { } };
            }

            if (parameters == null)
            {
                return null;
            }

            var actualParameters = new List<object>();
            // A null payload has no properties, so only parameters named from can be filled.
            var sourceProperties = parameters.Parameters != null ? parameters.Parameters.GetType().GetProperties().ToList() : new List<PropertyInfo>();
            string from = parameters.From;

            foreach (var methodParameter in methodParameters)
            {
                if (methodParameter.Name == "from")
                {
                    actualParameters.Add(from);
                    continue;
                }

                var sourceProperty = sourceProperties.FirstOrDefault(property => property.Name == methodParameter.Name && methodParameter.ParameterType.IsAssignableFrom(property.PropertyType));
                if (sourceProperty != null)
                {
                    try
                    {
                        actualParameters.Add(sourceProperty.GetValue(parameters.Parameters));
                    }
                    catch
                    {
                        return null;
                    }
                }
                else if(methodParameterCount == 1 && parameters.Parameters != null)
                {
                    try
                    {
                        actualParameters.Add(System.Convert.ChangeType(parameters.Parameters, methodParameter.ParameterType));
                    }
                    catch
                    {
                        try
                        {
                            actualParameters.Add(Enum.ToObject(methodParameter.ParameterType, parameters.Parameters));
                        }
                        catch 
                        {
                            return null;
                        }
                    }
                }
                else
                {
                    return null;
                }
            }

            return new ParameterMapping() {
                Info = method,
                Parameters = actualParameters.ToArray()
            };
        }
    }
}
