using CommunityToolkit.Maui.Core.Extensions;

#nullable enable

namespace Microsoft.Maui.Controls;

[System.CodeDom.Compiler.GeneratedCode("CommunityToolkit.Maui.SourceGenerators.Generators.TextColorToGenerator", "1.0.0.0")]
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
static partial class ColorAnimationExtensions_SearchBar
{
	public static Task<bool> TextColorTo(this SearchBar element, Color color, uint rate = 16u, uint length = 250u, Easing? easing = null, CancellationToken token = default)
	{
		ArgumentNullException.ThrowIfNull(element, nameof(element));
		ArgumentNullException.ThrowIfNull(color, nameof(color));

		if (element is not ITextStyle)
		{
			throw new ArgumentException("Element must implement ITextStyle", nameof(element));
		}

		if (element.TextColor is null)
		{
			element.TextColor = Colors.Transparent;
		}

		var animationCompletionSource = new TaskCompletionSource<bool>();

		try
		{
			var animation = new Animation();
			animation.Add(0, 1, RedTo(element, color.Red));
			animation.Add(0, 1, GreenTo(element, color.Green));
			animation.Add(0, 1, BlueTo(element, color.Blue));
			animation.Add(0, 1, AlphaTo(element, color.Alpha));

			animation.Commit(element, "TextColorTo", rate, length, easing, (d, b) => animationCompletionSource.SetResult(true));
		}
		catch (ArgumentException e)
		{
			System.Diagnostics.Trace.WriteLine($"{e.GetType().Name} thrown in {typeof(ColorAnimationExtensions_SearchBar).FullName}: {e.Message}");
			animationCompletionSource.SetResult(false);
		}

		return animationCompletionSource.Task.WaitAsync(token);
	}

	internal static Animation RedTo(SearchBar element, float targetRed)
	{
		return new Animation(v => element.TextColor = element.TextColor.WithRed(v), element.TextColor.Red, targetRed);
	}

	internal static Animation GreenTo(SearchBar element, float targetGreen)
	{
		return new Animation(v => element.TextColor = element.TextColor.WithGreen(v), element.TextColor.Green, targetGreen);
	}

	internal static Animation BlueTo(SearchBar element, float targetBlue)
	{
		return new Animation(v => element.TextColor = element.TextColor.WithBlue(v), element.TextColor.Blue, targetBlue);
	}

	internal static Animation AlphaTo(SearchBar element, float targetAlpha)
	{
		return new Animation(v => element.TextColor = element.TextColor.WithAlpha((float)v), element.TextColor.Alpha, targetAlpha);
	}
}
