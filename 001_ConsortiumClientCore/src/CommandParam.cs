namespace Consortium.Client.Core
{
    /// <summary>
    /// A value a view model returns through Close/SetReturnParameters; the parent receives it in
    /// OnReturn(T value) / OnEarlyReturn(T value) and as "value" in OnViewDidReturn's values.
    /// </summary>
    public class CommandParam<T>
    {
        public T value { get; set; }

        public CommandParam(T value)
        {
            this.value = value;
        }
    }

    /// <summary>
    /// Two returned values, received as OnReturn(T1 value1, T2 value2).
    /// </summary>
    public class CommandParam<T1, T2>
    {
        public T1 value1 { get; set; }

        public T2 value2 { get; set; }

        public CommandParam(T1 value1, T2 value2)
        {
            this.value1 = value1;
            this.value2 = value2;
        }
    }

    /// <summary>
    /// The action a closing view reports to its parent, received as OnReturn(string action) /
    /// OnEarlyReturn(string action) and as values.GetString("action").
    /// </summary>
    public class ReturnParameter<T>
    {
        public T action { get; set; }

        public ReturnParameter(T action)
        {
            this.action = action;
        }
    }
}
