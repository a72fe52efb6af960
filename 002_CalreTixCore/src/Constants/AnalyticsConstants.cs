namespace CalreTix.Core.Constants;

public static class AnalyticsConstants
{
}
