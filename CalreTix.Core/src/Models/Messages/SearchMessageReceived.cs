/*
 * Messenger message carrying a search string, exposed through the inherited Value property.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace CalreTix.Core.Models.Messages
{
    public class SearchMessageReceived : ValueChangedMessage<string>
    {
        public SearchMessageReceived(string message) : base(message)
        {

        }

    }

}
