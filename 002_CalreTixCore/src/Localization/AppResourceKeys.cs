namespace CalreTix.Core.Localization;
