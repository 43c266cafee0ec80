/*
 * Takes the card coded "back" out of the list and sets its image as every remaining card's back
 * image.
 */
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
                var backCard = cards.FirstOrDefault(card => card.Code == "back");
                // Without a back card nothing is removed and every back image becomes null.
                cards.Remove(backCard);
                cards.ForEach(card =>
                {
                    card.Base64BackImage = backCard?.Base64CardImage;
                });
            }
            return cards;
        }
    }
}
