/*
 * Declares a status-bearing result and a callback that receives one.
 */
namespace Com.Google.Android.Gms.Common.Api {
    public interface Result {
        Status getStatus();
    }

    public interface ResultCallback<R> where R : Result {
        void onResult(R arg_Result_1);
    }
}
