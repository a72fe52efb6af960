/*
 * Implements ISecureStorage by passing get, set, remove and remove-all straight to MAUI's
 * SecureStorage.Default; Remove is an explicit interface member, so it can only be called through
 * ISecureStorage.
 */
using Microsoft.Maui.Storage;

namespace CalreTix.Core.Services
{
    /// <summary>
    /// SecureStorageService 
    /// </summary>
    public class SecureStorageService : ISecureStorage
    {
        public Task<string?> GetAsync(string key) => SecureStorage.Default.GetAsync(key);

        public async Task SetAsync(string key, string value) =>
        await SecureStorage.Default.SetAsync(key, value);

        bool ISecureStorage.Remove(string key) => SecureStorage.Default.Remove(key);

        public void RemoveAll() => SecureStorage.Default.RemoveAll();

    }
}
