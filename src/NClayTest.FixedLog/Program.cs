/*
 * Benchmarks an object mapper's insert, query, read, load, update and delete calls on orders,
 * their items and the items' details, writing the timings to a log file. Main sends console output
 * to that file and runs TestCRUDPerformance five times. Each pass clears the three tables, inserts
 * a fresh tree of rows and times each phase against it. The order ids saved while inserting tie
 * the later load, update and delete phases to the rows inserted earlier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NClay.Data;
using NClay.Data.Expressions;
using Test.Model;
using NClay.Model;
using NClay.Model.Mapping;

namespace NClayTest
{
    class Program
    {
        static void Main(string[] args)
        {
            // The writer buffers its output, so the Flush and Close in the finally block are what
            // get the log onto disk, even if a pass throws.
            Console.SetOut(new System.IO.StreamWriter(@"c:\testorm.log"));
            try
            {
                // Every pass deletes the old rows before inserting new ones, so the five passes
                // time the same amount of data.
                for (int i = 0; i < 5; i++)
                {
                    Console.WriteLine("=====Test " + i + "=======================");

                    TestCRUDPerformance();
                }
            }
            finally
            {
                Console.Out.Flush();
                Console.Out.Close();
            }
        }
        public static void TestCRUDPerformance()
        {
            // This condition-free expression serves both the clean-up deletes below and the row
            // counts at the end.
            var exp = new Expression();
            Product prod = new Product();
            prod.code = "CAR001";
            Customer customer = new Customer();
            // The later phases read this list by index 0 to 19, so its length has to match the
            // insert loop count.
            List<Guid> orderids = new List<Guid>();
            exp.Delete<Orders>();
            exp.Delete<OrderItem>();
            exp.Delete<ItemDetail>();
            // Each phase's time is the wall-clock difference between two DateTime.Now readings.
            DateTime time1 = DateTime.Now;
           
            for (int i = 0; i < 20; i++)
            {
                Orders main = new Orders();
                main.orderid = Guid.NewGuid();
                orderids.Add(main.orderid);
                main.amount = 100;
                main.orderdate = DateTime.Today;
                main.orderno = @"PI_" + i.ToString("000");
                main.remark = "description";
                main.customer = customer.id;
                main.createddatetime = DateTime.Now;
                for (int j = 0; j < 10; j++)
                {
                    OrderItem item = new OrderItem();
                    item.itemid = Guid.NewGuid();
                    item.amount = 100;
                    item.product = prod.code;
                    item.quantity = 10;
                    item.orderid = main.orderid;
                    // Each item is added before its ten details, and each order only after all ten
                    // of its items.
                    DaoContext.Add(item);
                    for (int z = 0; z < 10; z++)
                    {
                        ItemDetail detail = new ItemDetail();
                        detail.detailid = Guid.NewGuid();
                        detail.remark = "nothing at all";
                        detail.orderitem = item.itemid;
                        DaoContext.Add(detail);
                    }
                }
                // A pass inserts 20 orders, 200 items and 2000 details.
                DaoContext.Add(main);
            }
            TimeSpan span = DateTime.Now - time1;
            Console.WriteLine("test insert performance use: {0} ms", span.TotalMilliseconds);


            time1 = DateTime.Now;
            for (int i = 0; i < 20; i++)
            {
                // The condition spans Orders and ItemDetail and maps the rows to OrderView. The
                // result is thrown away, so only the 20 runs' time counts.
                var views = (DB.Orders.orderdate == DateTime.Today
                    & DB.ItemDetail.remark.IsNotNull).List<OrderView>();
            }
            span = DateTime.Now - time1;
            Console.WriteLine("test typed query performance use: {0} ms", span.TotalMilliseconds);

            time1 = DateTime.Now;
            // Reading issues one query per order and one count per item: 1 + 20 + 200 = 221
            // queries. totalmain adds the order amount once per item, giving 20 × 10 × 100 =
            // 20000.
            var mains = exp.List<Orders>();
            double? totalmain = 0;
            double? totalitem = 0;
            int totaldetail = 0;
            foreach (Orders main in mains)
            {
                foreach (OrderItem item in (DB.OrderItem.orderid == main.orderid).List<OrderItem>())
                {
                    totalmain += (double)main.amount;
                    totalitem += (double)item.amount;
                    totaldetail += (DB.ItemDetail.orderitem == item.itemid).CountOf<ItemDetail>();
                }
            }
            span = DateTime.Now - time1;
            Console.WriteLine("test read performance use: {0} ms", span.TotalMilliseconds);


            time1 = DateTime.Now;
            for (int i = 0; i < 20; i++)
            {
                // Each id is loaded by key, and the object is not used.
                Orders main = DaoContext.Load<Orders>(orderids[i]);
            }
            span = DateTime.Now - time1;
            Console.WriteLine("test load performance use: {0} ms", span.TotalMilliseconds);


            time1 = DateTime.Now;
            for (int i = 0; i < 20; i++)
            {
                // Each order is loaded, its amount set to 200, and saved with Edit.
                Orders main = DaoContext.Load<Orders>(orderids[i]);
                main.amount = 200;
                DaoContext.Edit(main);
            }
            span = DateTime.Now - time1;
            Console.WriteLine("test update all fields performance use: {0} ms", span.TotalMilliseconds);

            time1 = DateTime.Now;
            for (int i = 0; i < 20; i++)
            {
                // Same steps and values as the loop above, timed under a separate label.
                Orders main = DaoContext.Load<Orders>(orderids[i]);
                main.amount = 200;
                DaoContext.Edit(main);
            }
            span = DateTime.Now - time1;
            Console.WriteLine("test update dirty fields performance use: {0} ms", span.TotalMilliseconds);


            time1 = DateTime.Now;
            for (int i = 0; i < 20; i++)
            {
                var filter = (DB.Orders.orderid == orderids[i]);
                // Rows go bottom-up for each order: first details whose item belongs to the order,
                // through nested In subqueries, then its items, then the order.
                DaoContext.Delete<ItemDetail>(DB.ItemDetail.orderitem.ToObjectField().In(DB.OrderItem, DB.OrderItem.itemid.ToObjectField(),
                    DB.OrderItem.orderid.ToObjectField().In(DB.Orders, DB.Orders.orderid.ToObjectField(), filter)));
                DaoContext.Delete<OrderItem>(DB.OrderItem.orderid.ToObjectField().In(DB.Orders, DB.Orders.orderid.ToObjectField(), filter));
                filter.Delete<Orders>();
            }
            span = DateTime.Now - time1;

            // The delete time was taken at the line above, so these counts are not part of it.
            // They print the rows left in each table.
            var totalcount = exp.List<Orders>();
            Console.WriteLine(totalcount.Count);
            var totalcount1 = exp.List<OrderItem>();
            Console.WriteLine(totalcount1.Count);
            var totalcount2 = exp.List<ItemDetail>();
            Console.WriteLine(totalcount2.Count);
            Console.WriteLine("test delete performance use: {0} ms", span.TotalMilliseconds);
        }
    }
   
}
