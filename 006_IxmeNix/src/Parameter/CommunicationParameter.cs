namespace IxmeNix.Parameter
{
    public static class CommunicationParameter
    {
        /// <summary>
        /// The pipe on which the service serves IServiceInvoker.
        /// </summary>
        public static readonly string PipeNameToInvokeUpdateService = "InvokeUpdateService";
    }
}
