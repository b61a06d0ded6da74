using CYRAREL.ADV.Infrastructure.Interfaces;

namespace CYRAREL.ADV.Core.Common
{
    /// <summary>
    /// Writes errors to standard error.
    /// </summary>
    public class Logger : ILogger
    {
        public void Error(Exception exception)
        {
            Console.Error.WriteLine(exception);
        }
    }
}
