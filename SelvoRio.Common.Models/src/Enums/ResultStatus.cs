namespace SelvoRio.Common.Enums
{
    /// <summary>
    ///     The outcome of a call. The code base spells several outcomes in more than one way; every spelling of one
    ///     outcome has the same value, so they compare equal (e.g. Success == SUCCESS == Succeeded).
    /// </summary>
    public enum ResultStatus
    {
        SUCCESS = 1,
        Success = SUCCESS,
        SUCCESSED = SUCCESS,
        Succeeded = SUCCESS,

        FAIL = 2,
        Fail = FAIL,
        Failed = FAIL,

        ERROR = 3,
        Error = ERROR,

        INVALID = 4,
        Invalid = INVALID,

        WARNING = 5,

        NoPermission = 6,
        NotAuthorized = NoPermission,

        CREATE_FAILED = 7,

        HAS_REFERRENCE = 8
    }
}
