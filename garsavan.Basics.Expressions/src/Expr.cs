/*
 * Models a filter as a tree: Expr is the base, the &, | and ! operators combine nodes into joins,
 * and ExprConverter rebuilds the tree from JSON. The converter picks each object's concrete type
 * from the key it holds and lets Json.NET fill it. Nested rules come back through the same
 * converter, because the serializer carries it.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace garsavan.Basics.Expressions
{
    public class Expr
    {
        [JsonIgnore]
        public bool IsJoin
        {
            // Exact type test, so a type derived from ExprJoin does not count.
            get => GetType() == typeof(ExprJoin);
        }

        public static Expr Deserialize(string json)
        {
            return JsonConvert.DeserializeObject<Expr>(json, new ExprConverter());
        }

        public static Expr operator &(Expr a, Expr b)
        {
            var join = new ExprJoin() { Join = "&&" };
            // Null operands are skipped, and joins nest rather than flatten.
            if (a != null) join.Rules.Add(a);
            if (b != null) join.Rules.Add(b);
            return join;
        }

        public static Expr operator |(Expr a, Expr b)
        {
            var join = new ExprJoin() { Join = "||" };
            if (a != null) join.Rules.Add(a);
            if (b != null) join.Rules.Add(b);
            return join;
        }

        public static Expr operator !(Expr a)
        {
            // A join is negated in place and returned. Not is set, not toggled, so applying !
            // twice still leaves the join negated.
            if (a.IsJoin)
            {
                var join = (ExprJoin)a;
                join.Not = true;
                return join;
            }
            else
            {
                var join = new ExprJoin() { Join = "&&", Not = true };
                join.Rules.Add(a);
                return join;
            }
        }
    }

    public class ExprConverter : CustomCreationConverter<Expr>
    {
        public override Expr Create(Type objectType)
        {
            // Only the fallback call at the end of ReadJson reaches this, so JSON holding neither
            // a join nor a value key throws.
            throw new NotSupportedException();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null) return null;

            var isJoin = JObject.Load(reader);
            if (isJoin["join"] != null)
            {
                var join = new ExprJoin();
                // JObject.Load consumed the reader, so a new reader over the loaded object feeds
                // Populate.
                reader = isJoin.CreateReader();
                serializer.Populate(reader, join);
                return join;
            }

            if (isJoin["value"] != null)
            {
                var rule = new ExprRule();
                // An array value gets a List<string> to fill, which is the string sequence the
                // parser's in operator needs.
                if (isJoin["value"].Type == JTokenType.Array)
                {
                    rule.Value = new List<string>();
                }
                reader = isJoin.CreateReader();
                serializer.Populate(reader, rule);
                return rule;
            }

            return base.ReadJson(reader, objectType, existingValue, serializer);
        }
    }
}
