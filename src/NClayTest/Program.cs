/*
 * Runs a timing benchmark of the NClay data layer for five rounds and writes all console output to
 * a log file. Each round clears three tables, inserts 20 orders with 10 items each and 10 details
 * per item, then times a typed query, a nested read, loads, edits and a nested delete. After each
 * phase it prints the elapsed milliseconds. The order ids collected during the insert are the
 * shared state that the load, edit and delete phases index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NClay.Data.Expressions;
using NClay.Data;
using NClay.Model;
using NClay.Model.Mapping;

namespace NClayTest
{
    class Program
    {
        static void Main(string[] args)
        {
             // Console output is redirected here, so every WriteLine below goes to the log file
             // until the finally block closes it.
             Console.SetOut(new System.IO.StreamWriter("c:\\" + AppDomain.CurrentDomain.FriendlyName + "testorm.log"));
          
             try
             {
                 // Five rounds run in sequence, and each round starts by deleting the existing
                 // rows of the three tables.
                 for (int index = 0; index < 5; index++)
                 {

                     Console.WriteLine("===== " + AppDomain.CurrentDomain.FriendlyName + " Test " + index + " =======================");

                     TestCRUDPerformance();
         
                 }
             }
             finally
             {
                 // The writer buffers its output. Without the flush and close, the last timings may
                 // never reach the file, also when a round throws.
                 Console.Out.Flush();
                 Console.Out.Close();
             }
        }

       

        public static void TestCRUDPerformance()
        {
            // The same condition-free Expression clears the three tables here and lists all rows
            // at the end of the round.
            Expression exp = new Expression();
            //create products
            Product product = new Product();
            product.code = "CAR001";
            // firstCustomer is only used for its id, which is copied into each order's customer
            // field.
            Customer firstCustomer = new Customer();
            List<Guid> orders = new List<Guid>();
            //delete all exist data 
            exp.Delete<Orders>();
            exp.Delete<OrderItem>();
            exp.Delete<ItemDetail>();

            DateTime dt = DateTime.Now;
            // A size of 20 gives 20 orders, 200 items and 2000 details per round; the later loops
            // index orders[0] to orders[size - 1], which is valid because exactly size ids are
            // added.
            int size = 20;
            //create a orders
            for (int i = 0; i < size; i++)
            {
                Orders order = new Orders();
             
                order.orderid = Guid.NewGuid();
                orders.Add(order.orderid);
                order.amount = 100;
                order.orderdate = DateTime.Today;
                // The "000" format pads the index to three digits, so i = 7 gives "PI_007".
                order.orderno = "PI_" + i.ToString("000");
                order.remark = "description";
                order.customer = firstCustomer.id;
                order.createddatetime = DateTime.Now;
                for (int j = 0; j <  10; j++)
                {
                    OrderItem item = new OrderItem();
                    item.itemid = Guid.NewGuid();
                    item.amount = 100;
                    item.product = product.code;
                    item.quantity = 10;
                    item.orderid = order.orderid;
                    // Each item and its ten details are added before the order itself, which is
                    // added only after all its children.
                    DaoContext.Add(item);
                    for (int k = 0; k < 10; k++)
                    {
                        ItemDetail detail = new ItemDetail();
                        detail.detailid = Guid.NewGuid();
                        detail.remark = "nothing at all";
                        detail.orderitem = item.itemid;
                        DaoContext.Add(detail);
                    }

                }
                DaoContext.Add(order);
            }
            TimeSpan ts = DateTime.Now - dt;
            Console.WriteLine("test insert performance use: {0} ms", ts.TotalMilliseconds);
            dt = DateTime.Now;
            for (int i = 0; i < size; i++)
            {
                // The result is discarded; the same query runs size times so that only its time is
                // measured.
                IList<Test.Model.OrderView> test = (DB.Orders.orderdate == DateTime.Today & DB.ItemDetail.remark.IsNotNull).List<Test.Model.OrderView>();
            }
            ts = DateTime.Now - dt;
            Console.WriteLine("test typed query performance use: {0} ms", ts.TotalMilliseconds);
            dt = DateTime.Now;
            int count=0;
            IList<Orders> orderList = exp.List<Orders>();
            // sum adds each item's amount, and sum2 adds the parent order's amount once per item,
            // so with 10 items of 100 each it gains 1000 per order.
            double? sum = 0;
            double? sum2 = 0;
            foreach (Orders order in orderList)
            {
                IList<OrderItem> items = (DB.OrderItem.orderid == order.orderid).List<OrderItem>();
                foreach (OrderItem item in items)
                {
                    sum += (double)item.amount;
                    sum2 += (double)order.amount;
                    // One count query runs per item, which makes 200 CountOf calls per round, plus
                    // one item query per order.
                    count += (DB.ItemDetail.orderitem == item.itemid).CountOf<ItemDetail>();
                }
            }
            ts = DateTime.Now - dt;
            Console.WriteLine("test read performance use: {0} ms", ts.TotalMilliseconds);
            dt = DateTime.Now;
            for (int i = 0; i < size; i++)
            {
                // The orders are loaded by the ids recorded during the insert, and each loaded
                // order is discarded.
                Orders order =DaoContext.Load<Orders>(orders[i]);
            }
            ts = DateTime.Now - dt;
            Console.WriteLine("test load performance use: {0} ms", ts.TotalMilliseconds);
            dt = DateTime.Now;
            for (int i = 0; i < size; i++)
            {
                Orders order = DaoContext.Load<Orders>(orders[i]);
                order.amount = 200;
                DaoContext.Edit(order);
            }
            ts = DateTime.Now - dt;
            Console.WriteLine("test update all fields performance use: {0} ms", ts.TotalMilliseconds);
            dt = DateTime.Now;
            for (int i = 0; i < size; i++)
            {
                Orders order = DaoContext.Load<Orders>(orders[i]);
                order.amount = 200;
                DaoContext.Edit(order);
            }
            ts = DateTime.Now - dt;
            Console.WriteLine("test update dirty fields performance use: {0} ms", ts.TotalMilliseconds);

            dt = DateTime.Now;
            for (int i = 0; i < size; i++)
            {
                Expression condition = DB.Orders.orderid == orders[i];
                // Rows are deleted from the children up: first the details whose item belongs to
                // the matching order, then that order's items, and last the order. Each nested In
                // looks up its parent rows, so deleting parents first would leave those lookups
                // with no rows to match.
                DaoContext.Delete<ItemDetail>(DB.ItemDetail.orderitem.ToObjectField()
                    .In(DB.OrderItem, DB.OrderItem.itemid.ToObjectField(),
                     DB.OrderItem.orderid.ToObjectField()
                    .In(DB.Orders, DB.Orders.orderid.ToObjectField(),
                     condition)));
                DaoContext.Delete<OrderItem>(DB.OrderItem.orderid.ToObjectField()
                                    .In(DB.Orders, DB.Orders.orderid.ToObjectField(),
                                     condition));
                condition.Delete<Orders>();
            }
            // The elapsed time is taken before the three listings, so counting the remaining rows
            // is not included in the delete timing.
            ts = DateTime.Now - dt;
            IList<Orders> t = exp.List<Orders>();
            Console.WriteLine(t.Count());
            IList<OrderItem> t1 = exp.List<OrderItem>();
            Console.WriteLine(t1.Count());
            IList<ItemDetail> t2 = exp.List<ItemDetail>();
            Console.WriteLine(t2.Count());
            Console.WriteLine("test delete performance use: {0} ms", ts.TotalMilliseconds);
        }
    }
}
