/*
 * Builds LINQ predicates from JSON rule trees with ExpressionParser and applies them to a small
 * in-memory IQueryable of articles. The tests cover nested and negated groups with ordering, a
 * date compared by day only, and refusal of an unknown operator.
 */
using System;
using System.Linq;
using garsavan.Basics.Expressions;
using Xunit;

namespace Garsavan.Tests
{
    public class ExpressionsTests
    {
        public class Artikel
        {
            public string Name { get; set; }
            public int Menge { get; set; }
            public DateTime Datum { get; set; }
        }

        private static readonly IQueryable<Artikel> Artikels = new[]
        {
            new Artikel { Name = "Schraube", Menge = 50, Datum = new DateTime(2024, 3, 5, 17, 30, 0) },
            new Artikel { Name = "schlauch", Menge = 5 },
            new Artikel { Name = "Scheibe", Menge = 20 },
            new Artikel { Name = "Mutter", Menge = 80 },
        }.AsQueryable();

        [Fact]
        public void JsonRulesFilterAndOrder()
        {
            // Name like SCH matches Schraube, schlauch and Scheibe regardless of case, and the
            // negated group drops Menge below 10, which removes schlauch (5). OrderByDesc on Menge
            // then puts Schraube (50) before Scheibe (20).
            var rule = Expr.Deserialize(@"{ ""join"": ""and"", ""rules"": [
                { ""field"": ""Name"", ""operator"": ""like"", ""value"": ""SCH"" },
                { ""join"": ""or"", ""not"": true, ""rules"": [ { ""field"": ""Menge"", ""operator"": ""lt"", ""value"": ""10"" } ] } ] }");
            var parser = new ExpressionParser();

            var result = parser.OrderByDesc(Artikels.Where(parser.ParseExpressionOf<Artikel>(rule)), "Menge");

            Assert.Equal(new[] { "Schraube", "Scheibe" }, result.Select(a => a.Name).ToArray());
        }

        [Fact]
        public void DateRuleComparesTheDayOnly()
        {
            // && is accepted as a join like and; only one article has a time of day, and it still
            // matches a rule that gives the date alone.
            var rule = Expr.Deserialize(@"{ ""join"": ""&&"", ""rules"": [ { ""field"": ""Datum"", ""operator"": ""eq"", ""value"": ""2024-03-05"" } ] }");

            var matches = Artikels.Where(new ExpressionParser().ParsePredicateOf<Artikel>(rule)).ToList();

            Assert.Equal("Schraube", Assert.Single(matches).Name);
        }

        [Fact]
        public void UnknownOperatorIsRefused()
        {
            var rule = Expr.Deserialize(@"{ ""join"": ""and"", ""rules"": [ { ""field"": ""Menge"", ""operator"": ""between"", ""value"": ""1"" } ] }");

            Assert.ThrowsAny<Exception>(() => new ExpressionParser().ParsePredicateOf<Artikel>(rule));
        }
    }
}
