/*
 * Pairs a success flag with an optional HandleException describing a failure.
 */
using CalreTix.Core.Exceptions;

namespace CalreTix.Core.ViewModels.Onboarding.Handler;

public class GenericReturn
{
    public bool Success { get; set; }
    public HandleException? Error { get; set; }
}
