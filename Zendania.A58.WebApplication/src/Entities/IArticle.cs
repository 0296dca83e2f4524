/*
 * Contract for an article entity that combines identity and descriptive text with pricing data and
 * the accounting targets its revenue is booked to.
 */
using System;

namespace Zendania.A58.WebApplication.Entities
{
    public interface IArticle
    {
        Guid Id { get; set; }
        string ArticleNumber { get; set; }
        string Label { get; set; }
        string Description { get; set; }
        UnitOfMeasure UnitOfMeasure { get; set; }
        decimal Price { get; set; }
        decimal TaxRate { get; set; }
        string RevenueAccount { get; set; }
        string CostCentre { get; set; }
    }
}
