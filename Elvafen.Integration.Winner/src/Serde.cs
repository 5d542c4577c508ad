/*
 * Gathers the JSON serialization call and a small binary format for string arrays, in which a null
 * array and a null element can both be written and read back. DesignIdentifier parses compact
 * strings such as T3L42Q7 into a quote type, lead and optional quote id, and prints them back in
 * that form. The two event argument classes just carry values for their handlers.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Text;

namespace Elvafen.Integration.Winner
{
    /// <summary>
    /// We can swap the strategy for serializing and deserializing, this is a central place for it
    /// </summary>
    public static class Serde
    {
        /// <summary>
        /// Delegates to Newtonsoft.Json with its default settings, so every logged or stored JSON
        /// string has the same shape.
        /// </summary>
        public static string SerializeJson(object value)
            => JsonConvert.SerializeObject(value);

        public static byte[] Serialize(string[] v)
        {
            using (var ms = new MemoryStream())
            {
                WriteToStream(ms, v);
                ms.Position = 0;
                // ToArray copies the whole written buffer, so the returned bytes are exactly what
                // WriteToStream produced.
                return ms.ToArray();
            }
        }

        public static void WriteToStream(Stream stream, string[] v)
        {
            // The final true leaves the caller's stream open after the writer is disposed.
            using (var writer = new BinaryWriter(stream, Encoding.UTF8, true))
            {
                // The count comes first, and -1 marks a null array. For example, ["a", null]
                // writes 02 00 00 00, then 01 and the string 01 61, then 00: eight bytes in all.
                writer.Write(v?.Length ?? -1);
                if (v != null)
                {
                    foreach (var item in v)
                    {
                        // A bool flag before each element lets null and empty strings be told
                        // apart; the string itself is written with BinaryWriter's length prefix in
                        // UTF-8.
                        writer.Write(item != null);
                        if (item != null)
                        {
                            writer.Write(item);
                        }
                    }
                }
                writer.Flush();
            }
        }

        public static string[] ReadFromStream(Stream stream)
        {
            // The stream must be positioned where WriteToStream began; it is left open for the
            // caller.
            using (var reader = new BinaryReader(stream, Encoding.UTF8, true))
            {
                int count = reader.ReadInt32();
                // Any negative count, not just -1, reads back as a null array.
                if (count < 0)
                {
                    return null;
                }
                var result = new string[count];
                for (int i = 0; i < count; i++)
                {
                    // A false flag yields null without reading string data, mirroring the writer.
                    result[i] = reader.ReadBoolean() ? reader.ReadString() : null;
                }
                return result;
            }
        }
    }

    public sealed class DesignIdentifier
    {
        public int QuoteTypeId { get; set; }
        public int LeadId { get; set; }
        public int? QuoteId { get; set; }

        /// <summary>
        /// This property is a problem as we cannot "set" it just like that and we want to be able to 
        /// standardise common CAD plugins.
        /// </summary>
        [Obsolete("This should be coming from a call to Elvafen, not passed in - we want to be able to standardise across CAD packages so can't just add to the command line")]
        public string CustomerReference { get; set; }

        /// <summary>
        /// Every failure, such as no regex match (int.Parse of an empty group) or digits too large
        /// for an int, is caught and reported as false with a null identifier.
        /// </summary>
        public static bool TryParse(string s, out DesignIdentifier identifier)
        {
            try
            {
                var (quoteType, leadId, quoteId, customerReference) = GetElvafenInfoFromCommandArgs(s);
                // Accent marks are stripped from the reference here, so an "é" in the input is
                // stored as "e".
                customerReference = Clean(customerReference);
                identifier = new DesignIdentifier
                {
                    QuoteTypeId = quoteType,
                    LeadId = leadId,
                    QuoteId = quoteId,
                    CustomerReference = customerReference
                };
                return true;
            }
            catch
            {
                identifier = null;
                return false;
            }
        }

        // https://stackoverflow.com/a/33939553
        private static string Clean(string input)
        {
            // Null, empty and whitespace-only input are returned unchanged.
            if (string.IsNullOrWhiteSpace(input))
                return input;

            // https://stackoverflow.com/a/16651040
            var normalizedString = input.Normalize(System.Text.NormalizationForm.FormD);
            var stringBuilder = new System.Text.StringBuilder();

            for (int i = 0; i < normalizedString.Length; i++)
            {
                char c = normalizedString[i];
                var unicodeCategory = System.Globalization.CharUnicodeInfo.GetUnicodeCategory(c);
                // FormD splits an accented letter into its base letter plus a combining mark, and
                // dropping the NonSpacingMark characters keeps only the base letter.
                if (unicodeCategory != System.Globalization.UnicodeCategory.NonSpacingMark)
                {
                    stringBuilder.Append(c);
                }
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// CustomerReference is left out, so T3L42Q7 parses back to an equal identifier; without a
        /// quote id the text is just T3L42.
        /// </summary>
        public override string ToString() => $"T{QuoteTypeId}L{LeadId}{(QuoteId.HasValue ? $"Q{QuoteId}" : "")}";
        /// <summary>
        /// Equality and the hash use the same three ids and ignore CustomerReference, so two
        /// identifiers differing only in reference are equal.
        /// </summary>
        public override bool Equals(object other) => (other is DesignIdentifier id) && (id.QuoteTypeId, id.LeadId, id.QuoteId).Equals((QuoteTypeId, LeadId, QuoteId));

        public override int GetHashCode() => (QuoteTypeId, LeadId, QuoteId).GetHashCode();

        private static (int quoteType, int leadId, int? quoteId, string customerReference) GetElvafenInfoFromCommandArgs(string commandArgs)
        {
            // The U group is matched but never used; R takes the rest of the string. For example,
            // T3L42Q7U5RAcme+Ltd gives type 3, lead 42, quote 7 and, after UrlDecode, the
            // reference "Acme Ltd".
            var regex = new System.Text.RegularExpressions.Regex(@"^T([0-9]+)L([0-9]+)(?:Q([0-9]+))?(?:U([0-9]+))?(?:R(.*))?$");
            var match = regex.Match(commandArgs).Groups;
            var quoteTypeAsInt = int.Parse(match[1].Value);
            var leadIdAsInt = int.Parse(match[2].Value);
            // A missing Q part leaves group 3 empty, TryParse fails, and the quote id becomes null
            // rather than 0.
            var hasQuoteId = int.TryParse(match.Count >= 4 ? match[3].Value : null, out int quoteId);
            // With no R part the group value is empty, so the reference ends up as an empty string
            // instead of null.
            var customerReference = System.Web.HttpUtility.UrlDecode(match.Count >= 6 ? match[5].Value : null);
            return (quoteTypeAsInt, leadIdAsInt, hasQuoteId ? quoteId : default(int?), customerReference);
        }
    }

    public sealed class DrawingOpenedEventArgs
    {
        public DrawingOpenedEventArgs(bool alreadyOpen = false)
        {
            AlreadyOpen = alreadyOpen;
        }
        public bool AlreadyOpen { get; set; }
    }

    public sealed class ErrorEventArgs
    {
        public ErrorEventArgs(string message, Exception ex = null)
        {
            Message = message;
            Exception = ex;
        }
        public string Message { get; set; }
        public Exception Exception { get; set; }
    }
}
