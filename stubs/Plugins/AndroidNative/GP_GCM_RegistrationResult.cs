// Stand-in for the Android native plugin's GP_GCM_RegistrationResult: the outcome of registering the
// device for push messages, with the device's registration token.
using SA.Common.Models;

public class GP_GCM_RegistrationResult : Result
{
    public GP_GCM_RegistrationResult(bool succeeded, string message, string registrationDeviceId) : base(succeeded, message)
    {
        RegistrationDeviceId = registrationDeviceId;
    }

    public string RegistrationDeviceId { get; private set; }
}
