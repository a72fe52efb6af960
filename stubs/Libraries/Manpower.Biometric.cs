// Stands in for the biometric SDK of the app's maker (a device: not available here). The types
// carry the members the app uses, with the names it spells them by: the screens spell one value
// in several ways (the face as FACE or FaceRecognition, a usable authenticator as Available,
// Success or SUCCESS), so those names are aliases of one value. FaceAndBiometric is the device,
// with the face or fingerprint the phone has enrolled (stubs/Host: CALRETIX_BIOMETRIC), else none.
namespace Manpower.Biometric;

public enum FaceBiometricType
{
    None,
    Fingerprint,
    FaceRecognition,
    FACE = FaceRecognition,
    Irisscanner
}

public enum FaceBiometricStatus
{
    NotAvailable,
    NotEnrolled,
    Available,
    Success = Available,
    SUCCESS = Available
}

public enum FaceAuthenticatorStrength
{
    Weak,
    Strong
}

public enum FaceBiometricResponseStatus
{
    Failed,
    Canceled,
    Success,
    SUCCESS = Success
}

public class FaceAuthenticationRequest
{
    public string Title { get; set; } = string.Empty;
    public string Subtitle { get; set; } = string.Empty;
    public string NegativeText { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;
    public bool AllowPasswordAuth { get; set; }
}

public class FaceAuthenticationResponse
{
    public FaceBiometricResponseStatus Status { get; set; }
}

public interface IFaceAndBiometric
{
    bool RequiredBiometricVersion();

    Task<FaceBiometricType> GetEnrolledBiometricTypesAsync();

    Task<FaceBiometricStatus> GetAuthenticationStatusAsync(FaceAuthenticatorStrength strength = FaceAuthenticatorStrength.Strong);

    Task<FaceAuthenticationResponse> AuthenticateAsync(FaceAuthenticationRequest request, CancellationToken cancellationToken = default);
}

/// <summary>
/// A device with the given biometric enrolled, whose user it recognises: an authentication
/// succeeds. With none enrolled (the default), an authentication fails.
/// </summary>
public class FaceAndBiometric(FaceBiometricType enrolled = FaceBiometricType.None) : IFaceAndBiometric
{
    public bool RequiredBiometricVersion() => true;

    public Task<FaceBiometricType> GetEnrolledBiometricTypesAsync() => Task.FromResult(enrolled);

    public Task<FaceBiometricStatus> GetAuthenticationStatusAsync(FaceAuthenticatorStrength strength = FaceAuthenticatorStrength.Strong)
        => Task.FromResult(enrolled == FaceBiometricType.None ? FaceBiometricStatus.NotEnrolled : FaceBiometricStatus.Available);

    public Task<FaceAuthenticationResponse> AuthenticateAsync(FaceAuthenticationRequest request, CancellationToken cancellationToken = default)
        => Task.FromResult(new FaceAuthenticationResponse { Status = enrolled == FaceBiometricType.None ? FaceBiometricResponseStatus.Failed : FaceBiometricResponseStatus.Success });
}
