/*
 * Declares an interface for results that expose a Status.
 */
namespace Com.Google.Android.Gms.Common.Api{

	public interface Result{
		Status getStatus();
	}
}
