/*
 * Turns a query into one page: the extension skips to the requested page, takes its items and
 * counts the whole source, then wraps them in a list that also carries page number, size and
 * total.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;


namespace PRINELIN.Common
{
    public static class Paged
    {
        public static PagedList<T> ToPagedList<T>(this IQueryable<T> allItems, int pageIndex, int pageSize)
        {
            // Page numbers below 1 become 1; a page past the end yields an empty list.
            if (pageIndex < 1)
                pageIndex = 1;
            // Example: page 3 with size 10 skips 20 items.
            int indexForm = (pageIndex - 1) * pageSize;

            IQueryable<T> items = allItems.Skip(indexForm).Take(pageSize);
            int totalItemCount = allItems.Count();
            return new PagedList<T>(items, pageIndex, pageSize, totalItemCount);
        }
    }

    public class PagedList<T> : List<T>, IPagedList
    {
        public PagedList(IEnumerable<T> items, int pageIndex, int pageSize, int totalItemCount)
        {
            this.AddRange(items);

            this.RecordCount = totalItemCount;
            this.CurrentPage = pageIndex;
            this.PageSize = pageSize;
        }

        public int CurrentPage { get; set; }

        public int PageSize { get; set; }

        public int RecordCount { get; set; }

        public int PageCount
        {
            get 
            {
                // Rounds up, so 25 records at size 10 give 3 pages.
                return (int)Math.Ceiling((double)this.RecordCount / (double)this.PageSize);
            }
        }
    }

    public interface IPagedList
    {
        int CurrentPage { get; set; }
        int PageSize { get; set; }
        int RecordCount { get; set; }
    }
}
