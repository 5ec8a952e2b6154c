namespace Engine.Services
{
	public partial class UserErrorService
	{
		/// <summary>
		/// The handlers of every error type, kept in one map.
		/// </summary>
		protected interface IErrorHandler
		{
		}
	}
}
