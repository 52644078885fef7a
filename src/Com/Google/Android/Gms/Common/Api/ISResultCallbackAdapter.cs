namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    /// <c>UnityPlayer</c> does not generate typesafe delegate classes, so
    /// the ResultCallback types must be interfaces, not delegates.
    /// </summary>
    public interface Result
    {
        Com.Google.Android.Gms.Common.Api.Status getStatus();

    }

    /// <summary>
    /// R is limited to Result so onResult can read getStatus from any result type.
    /// </summary>
    public interface ResultCallback<R> where R : Com.Google.Android.Gms.Common.Api.Result
    {
        void onResult(R arg_Result_1);

    }


}
