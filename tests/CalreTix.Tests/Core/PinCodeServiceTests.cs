/*
 * Drives PinCodeService against an in-memory secure storage so a test can read and plant the
 * stored values directly. It checks that the hashed pin is saved and verified, how long a pin lock
 * lasts and when clearing ends it, and when the pin is asked for on return. An Answering proxy
 * stands in for IEssentialsService and answers only GetPreferences.
 */
using CalreTix.Core.Services;
using CalreTix.Core.Services.Interfaces;

namespace CalreTix.Tests.Core;

/// <summary>
/// PinCodeService over the phone's secure storage.
/// </summary>
public class PinCodeServiceTests
{
    /// <summary>
    /// xUnit creates a new test class instance for each test, so this store starts empty in every
    /// test. Within one test, it is shared by every service instance created there.
    /// </summary>
    private readonly MemorySecureStorage _storage = new();
    /// <summary>
    /// Read by the GetPreferences answer in Service for the "NewPasswordUpdated" key.
    /// </summary>
    private bool _newPasswordUpdated;

    [Fact]
    public async Task A_saved_pin_is_kept_hashed_and_verifies_only_with_the_same_digits()
    {
        var pins = Service();
        Assert.False(await pins.IsPinSavedAsync());

        await pins.SaveHashedPinAsync("24680");
        var saved = _storage.Values["pincode"];
        Assert.True(await pins.IsPinSavedAsync());
        Assert.DoesNotContain("24680", saved);
        Assert.True(await pins.VerifyAsync("24680"));
        Assert.False(await pins.VerifyAsync("24681"));

        await pins.SaveHashedPinAsync("24680");
        // Saving the same pin again stores a different value that still verifies, so the stored
        // form is not a fixed function of the digits.
        Assert.NotEqual(saved, _storage.Values["pincode"]);
        Assert.True(await pins.VerifyAsync("24680"));
    }

    [Fact]
    public async Task A_pin_lock_holds_for_thirty_minutes_and_ends_when_the_pin_data_is_cleared()
    {
        var pins = Service();
        Assert.False(await pins.IsPinLockedAsync());

        await pins.SavePinLockTimestampAsync();
        Assert.True(await pins.IsPinLockedAsync());

        // The lock timestamp is kept as Unix milliseconds text. Planting 29 and 31 minutes ago
        // brackets the thirty-minute lock.
        _storage.Values["pincode_lock_timestamp"] = DateTimeOffset.Now.AddMinutes(-29).ToUnixTimeMilliseconds().ToString();
        Assert.True(await pins.IsPinLockedAsync());
        _storage.Values["pincode_lock_timestamp"] = DateTimeOffset.Now.AddMinutes(-31).ToUnixTimeMilliseconds().ToString();
        Assert.False(await pins.IsPinLockedAsync());

        await pins.SavePinLockTimestampAsync();
        await pins.SavePinLockCounterAsync(2);
        pins.ClearAllPinData();
        Assert.False(await pins.IsPinLockedAsync());
        Assert.Equal(0, await pins.GetPinLockCounterAsync());
    }

    /// <summary>
    /// Columns are wentToBackground, pinSaved, uploading, newPassword, biometricReset and asked.
    /// The pin is asked for when the app went to the background and a pin exists, unless an upload
    /// or a new password intervenes. A pending biometric reset confirmation asks even with neither.
    /// </summary>
    [Theory]
    [InlineData(true, true, false, false, false, true)]
    [InlineData(false, true, false, false, false, false)]
    [InlineData(true, false, false, false, false, false)]
    [InlineData(true, true, true, false, false, false)]
    [InlineData(true, true, false, true, false, false)]
    [InlineData(false, false, false, false, true, true)]
    public async Task The_pin_is_asked_on_return_only_when_a_pin_exists_and_nothing_else_is_under_way(
        bool wentToBackground, bool pinSaved, bool uploading, bool newPassword, bool biometricReset, bool asked)
    {
        var pins = Service();
        if (wentToBackground)
        {
            await pins.SaveSentToBackgroundOrLockedFlagAsync(true);
        }
        if (pinSaved)
        {
            await pins.SaveHashedPinAsync("13579");
        }
        // The flags are stored as bool text, which ShouldUserEnterPinAsync reads back from
        // storage.
        _storage.Values["file_uploaded"] = uploading.ToString();
        _storage.Values["file_picker"] = bool.FalseString;
        _storage.Values["BiometricResetRequestConfirmation"] = biometricReset.ToString();
        _newPasswordUpdated = newPassword;

        Assert.Equal(asked, await pins.ShouldUserEnterPinAsync());
    }

    /// <summary>
    /// GetPreferences answers "NewPasswordUpdated" from the field and returns the passed default,
    /// its second argument, for any other key. Calling any other IEssentialsService member throws
    /// NotSupportedException.
    /// </summary>
    private PinCodeService Service() => new(_storage, Answering<IEssentialsService>.With(new()
    {
        ["GetPreferences"] = args => (string)args![0]! == "NewPasswordUpdated" ? _newPasswordUpdated : (bool)args[1]!
    }), null);
}
