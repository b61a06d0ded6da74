/*
 * Error sink for exceptions; Logger writes each one to standard error.
 */
namespace CYRAREL.ADV.Infrastructure.Interfaces
{
    public interface ILogger
    {
        void Error(Exception exception);
    }
}
