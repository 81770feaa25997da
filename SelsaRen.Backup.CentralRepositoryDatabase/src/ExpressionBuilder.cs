/*
 * Builds the LinqKit predicate that CentralRepository.GetAlerts applies to the alert table.
 */
using System;
using System.Linq.Expressions;
using LinqKit;
using SelsaRen.Backup.Shared;

namespace SelsaRen.Backup.CentralRepositoryDatabase
{
    public static class ExpressionBuilder
    {
        public static Expression<Func<alert, bool>> BuildFilterExpression(AlertFilter filter)
        {
            // Starts from always-true so each optional criterion is ANDed on; a null or empty
            // filter matches every alert.
            var expression = PredicateBuilder.True<alert>();

            if (filter == null)
            {
                return expression;
            }

            if (filter.JobInfoId.HasValue)
            {
                expression =
                   expression.And(c => c.job_info_id == filter.JobInfoId.Value);
            }

            if (filter.LastNDays.HasValue)
            {
                // The cutoff is fixed when the filter is built: LastNDays 3 keeps alerts strictly
                // newer than now minus 72 hours.
                var fromDate = DateTime.Now - TimeSpan.FromDays(filter.LastNDays.Value);
                expression = expression.And(c => c.time > fromDate);
            }

            return expression;
        }
    }
}
