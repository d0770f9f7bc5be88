/*
 * Times create, query, read, load, update and delete phases through the ZalveRia mappers and
 * writes the results to a log file. Main registers an EntityDefinitionRule with MapperBase, sends
 * Console output to the file and runs TestCRUDPerformance five times, then puts the previous
 * console writer back. Each round injects one mapper per entity type, inserts a tree of orders,
 * order items and item details, and times each phase by subtracting two DateTime.Now readings. The
 * order ids collected during insertion drive the later load, update and delete loops.
 */
using ZalveRia;
using ZalveRia.Mapper;
using ZalveRia.Mapper.Base;
using ZalveRia.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZalveRia.Aspect.Definition;

namespace ZalveRia
{
    class Program
    {
        static void Main(string[] args)
        {
            // The rule is passed to MapperBase.Define before TestCRUDPerformance injects any
            // mapper.
            EntityDefinitionRule rule = new EntityDefinitionRule();
            MapperBase.Define(rule);
            FileStream outstr = new FileStream("c:\\testorm.log", FileMode.Create);
            TextWriter oldOut = Console.Out;
            StreamWriter sw = new StreamWriter(outstr);
            // From here every Console.WriteLine in the rounds goes to the log file instead of the
            // screen, until the finally block restores the old writer.
            Console.SetOut(sw);

            try
            {
                // Each of the five rounds inserts and deletes its own orders, so the timings of
                // the rounds can be compared.
                for (int i = 0; i < 5; i++)
                {
                    Console.WriteLine("=====Test " + i + "=======================");
                    TestCRUDPerformance();
                }
            }
            finally
            {
                // Flushing before closing the file ensures buffered timing lines reach the log,
                // also when a round throws.
                sw.Flush();
                sw.Close();
                outstr.Close();
                Console.SetOut(oldOut);
            }
        }

        /// <summary>
        /// Runs one benchmark round, printing the elapsed milliseconds of each phase and then how
        /// many order, order-item and item-detail rows remain.
        /// </summary>
        public static void TestCRUDPerformance()
        {
            var mapperproduct = SimpleMapper.Inject<Product>();
            var mappercustomer = SimpleMapper.Inject<Customer>();
            var mapperitemdetail = SimpleMapper.Inject<ItemDetail>();
            var mapperorder = SimpleMapper.Inject<Orders>();
            var mapperorderitem = SimpleMapper.Inject<OrderItem>();
            // The product and customer are never created here; only product.code and customer.id
            // are copied into the inserted rows.
            Product product = new Product { code = "CAR001" };
            Customer customer = new Customer { };
            List<Guid> orderids = new List<Guid>();

            // These calls run before the timer starts, so they are not counted in the insert time;
            // the order and order-item mappers are not called here.
            mapperproduct.Delete();
            mappercustomer.Delete();
            mapperitemdetail.Delete();
            DateTime dt = DateTime.Now;
            // With 20 orders, 10 items per order and 10 details per item, one round creates 20
            // orders, 200 order items and 2000 item details.
            int size = 20;
            for (int i = 0; i < size; i++)
            {
                Orders order = new Orders();
                order.orderid = Guid.NewGuid();
                orderids.Add(order.orderid);
                order.amount = 100;
                order.orderdate = DateTime.Today;
                order.orderno = "PI_" + i.ToString("000");
                order.remark = "description";
                order.customer = customer.id;
                order.createddatetime = DateTime.Now;

                for (int j = 0; j < 10; j++)
                {
                    OrderItem item = new OrderItem();
                    item.itemid = Guid.NewGuid();
                    item.amount = 100;
                    item.product = product.code;
                    item.quantity = 10;
                    item.orderid = order.orderid;
                    // Each item and its ten details are created before the order row they
                    // reference, because the order is created only after its inner loop ends.
                    mapperorderitem.Create(item);

                    for (int k = 0; k < 10; k++)
                    {
                        var detail = new ItemDetail { detailid = Guid.NewGuid(), remark="nothing at all", orderitem=item.itemid};
                        mapperitemdetail.Create(detail);
                    }
                }

                mapperorder.Create(order);
            }

            TimeSpan span = DateTime.Now - dt;
            Console.WriteLine("test insert performance use: {0} ms", span.TotalMilliseconds);

            //  typed select
            dt = DateTime.Now;
            for (var i = 0; i < size; i++)
            {
                // Runs the same join query 20 times, passing DateTime.Today for @orderdate, which
                // is the date stored in orderdate during insertion.
                var result = mapperorder.Select<OrderView>("select o.* from Orders o\r\n" + 
                    "                                                        inner join OrderItem oi on o.orderid=oi.orderid\r\n" +
                       "                                                        inner join ItemDetail id on oi.itemid=id.orderitem\r\n" +
                       "                                                    where\r\n" + 
                       "                                                        o.orderdate=@orderdate and id.remark is not null", DateTime.Today);
            }
            span = DateTime.Now - dt;
            Console.WriteLine("test typed query performance use: {0} ms", span.TotalMilliseconds);

            // This loads every order row, not only the ones from this round, and it runs before
            // the timer starts, so it is not part of the read time.
            var orders = mapperorder.Select();
            // Nullable so that adding the nullable amount and quantity values below type-checks;
            // .Value throws if a stored value is null.
            double? amount = 0;
            double? productquantity = 0;
            int detailcount = 0;
            dt = DateTime.Now;
            foreach (var order in orders)
            {
                // Each order costs one Select filtered on orderid, and each of its items one Count
                // filtered on orderitem, so 20 orders lead to 20 selects and 200 counts.
                foreach (var orderitem in mapperorderitem.Select(new OrderItem { orderid = order.orderid }))
                {
                    amount += (double)orderitem.amount.Value;
                    productquantity += (double)orderitem.quantity.Value;
                    detailcount += mapperitemdetail.Count(new ItemDetail { orderitem = orderitem.itemid });
                }
            }
            span = DateTime.Now - dt;
            Console.WriteLine("test read performance use: {0} ms", span.TotalMilliseconds);
            
            dt = DateTime.Now;

            for (int i = 0; i < size; i++)
            {
                // Looks up each order again by the ids saved during insertion; the result is
                // discarded, so only the lookup time is measured.
                var order = mapperorder.First(new Orders { orderid = orderids[i] });
            }
            span = DateTime.Now - dt;
            Console.WriteLine("test load performance use: {0} ms", span.TotalMilliseconds);

            dt = DateTime.Now;
            for (int i = 0; i < size; i++)
            {
                Orders order = mapperorder.First(new Orders { orderid = orderids[i] });
                order.amount = 200;
                mapperorder.Update(order);
            }

            span = DateTime.Now - dt;
            Console.WriteLine("test update all fields performance use: {0} ms", span.TotalMilliseconds);

            // Runs the same load-and-update loop as the previous phase, and order.amount is
            // already 200 from that phase.
            dt = DateTime.Now;
            for (int i = 0; i < size; i++)
            {
                Orders order = mapperorder.First(new Orders { orderid = orderids[i] });
                order.amount = 200;
                mapperorder.Update(order);
            }

            span = DateTime.Now - dt;
            Console.WriteLine("test update dirty fields performance use: {0} ms", span.TotalMilliseconds);

            //  delete
            dt = DateTime.Now;
            // Replaces equality matching with subquery templates that have {0} and {1}
            // placeholders. An ItemDetail filter whose orderitem holds an order id then matches
            // the details of all that order's items, and the order-item filter is routed through
            // the orders table.
            mapperitemdetail.EntityFieldInfos["orderitem"].SelectMethod = ZalveRia.Aspect.ESelectMethod.CustomMethod("{0} in (select itemid from OrderItem where orderid in (select orderid from orders where orderid={1}))");
            mapperorderitem.EntityFieldInfos["orderid"].SelectMethod = ZalveRia.Aspect.ESelectMethod.CustomMethod("{0} in (select orderid from orders where orderid={1})");
            for (int i = 0; i < size; i++)
            {
                // Children are deleted before their parent: the details first, then the items,
                // then the order.
                mapperitemdetail.Delete(new ItemDetail { orderitem = orderids[i] });
                mapperorderitem.Delete(new OrderItem { orderid = orderids[i] });
                mapperorder.Delete(new Orders { orderid = orderids[i] });
            }
            // Puts equality matching back on both field infos after the deletes, so later filters
            // on these fields compare values directly again.
            mapperitemdetail.EntityFieldInfos["orderitem"].SelectMethod = ZalveRia.Aspect.ESelectMethod.Equal;
            mapperorderitem.EntityFieldInfos["orderid"].SelectMethod = ZalveRia.Aspect.ESelectMethod.Equal;
            span = DateTime.Now - dt;
            // Each remaining count comes from a full Select, and the counts are printed before the
            // delete timing line.
            Console.WriteLine(mapperorder.Select().Count.ToString());
            Console.WriteLine(mapperorderitem.Select().Count.ToString());
            Console.WriteLine(mapperitemdetail.Select().Count.ToString());
            Console.WriteLine("test delete performance use: {0} ms", span.TotalMilliseconds);
        }
    }
}
