/*
 * Appends text to a position's memo: both parts are trimmed and joined by a blank line, so "A "
 * plus " B" gives "A\r\n\r\nB", and blank input changes nothing.
 */
using Sagede.OfficeLine.Wawi.BelegEngine;

namespace garsavan.Basics.Sage.Extensions
{
    public static class BelegPositionExtensions
    {
        public static void AddMemo(this BelegPosition pos, string memo)
        {
            if (string.IsNullOrWhiteSpace(memo))
                return;

            pos.Memo = string.IsNullOrWhiteSpace(pos.Memo)
                ? memo.Trim()
                : pos.Memo.Trim() + "\r\n\r\n" + memo.Trim();
        }
    }
}
