using System.Collections.Generic;
using System.Linq;
using TelreRen.Models;

namespace TelreRen.Helpers
{
    public static class MemberCardExtension
    {
        public static List<MemberCard> FormatCards(this List<MemberCard> cards)
        {
            if (null != cards)
            {
                // The card whose Code is "back" holds the shared back image; it is removed from
                // the list so only front cards remain.
                var backCards = cards.FirstOrDefault(pr => pr.Code == "back");
                cards.Remove(backCards);
                cards.ForEach(i =>
                {
                    // With no "back" card every remaining card gets a null back image.
                    i.Base64BackImage = backCards?.Base64CardImage;
                });
            }
            return cards;
        }
    }
}
