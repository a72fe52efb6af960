// Stands in for the biometric SDK of the app's maker (a device: not available here). The types
// carry the members the app uses, with the names it spells them by; FaceAndBiometric is the
// device, which has no biometrics enrolled.
namespace Manpower.Biometric;

public enum FaceBiometricType
{
    None,
    Fingerprint,
    FACE,
    FaceRecognition,
    Irisscanner
}

public enum FaceBiometricStatus
{
    NotAvailable,
    NotEnrolled,
    Available,
    Success,
    SUCCESS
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
    SUCCESS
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
/// A device without biometrics: nothing enrolled, and an authentication fails.
/// </summary>
public class FaceAndBiometric : IFaceAndBiometric
{
    public bool RequiredBiometricVersion() => true;

    public Task<FaceBiometricType> GetEnrolledBiometricTypesAsync() => Task.FromResult(FaceBiometricType.None);

    public Task<FaceBiometricStatus> GetAuthenticationStatusAsync(FaceAuthenticatorStrength strength = FaceAuthenticatorStrength.Strong) => Task.FromResult(FaceBiometricStatus.NotEnrolled);

    public Task<FaceAuthenticationResponse> AuthenticateAsync(FaceAuthenticationRequest request, CancellationToken cancellationToken = default)
        => Task.FromResult(new FaceAuthenticationResponse { Status = FaceBiometricResponseStatus.Failed });
}
