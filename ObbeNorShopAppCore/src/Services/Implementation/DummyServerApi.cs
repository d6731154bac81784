/*
 * Stands in for a server API by returning made-up data after fixed delays. Every call goes through
 * StartTaskAfterDelay, which waits and then runs a callback, so any exception from the callback
 * comes back through the returned task. Login and sign-out share state through ICurrentValues:
 * login writes a token and user id into Settings and saves them, and sign-out clears and saves
 * them. Orders are built from one shared Random, so repeated calls give different statuses, finish
 * times and product mixes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Threading.Tasks;
using ObbeNor.ShopApp.Core.Models;

namespace ObbeNor.ShopApp.Core.Services.Implementation
{
    public class DummyServerApi : IServerApi
    {
        /// <summary>
        /// One instance is used by every generator, so successive calls draw from the same
        /// sequence.
        /// </summary>
        private Random _Random;
        private ICurrentValues _CurrentValues;
        /// <summary>
        /// Colors and Sizes are picked with Random.Next(Count), and the upper bound is exclusive,
        /// so the index always stays in range.
        /// </summary>
        private List<string> Colors = new List<string> {"Фуксии", "Лавандовый", "Розово-нерозовый", "Хрен поймешь", "Прозрачный"};
        private List<string> Sizes = new List<string> {"S", "M", "L", "XL", "XXL"};

        public DummyServerApi(ICurrentValues currentValues)
        {
            _Random = new Random();
            _CurrentValues = currentValues;
        }

        public bool UsingProductionService { get; set; }

        public Task LoginAsync(string login, string password)
        {
            return StartTaskAfterDelay(500, () =>
            {
                // Only this exact pair succeeds. Any other input, including null, throws after the
                // 500 ms delay, so the returned task faults instead of the call throwing at once.
                if (login == "12" && password == "123")
                {
                    // Settings is changed in place and then passed back to SaveSettings to persist
                    // it.
                    _CurrentValues.Settings.UserProfileToken = "dummyToken";
                    _CurrentValues.Settings.UserId = "dummyUserId";
                    _CurrentValues.SaveSettings(_CurrentValues.Settings);
                }
                else
                {
                    throw new ReportableException(ReportableException.Title.Error, ReportableException.Detail.ServerConnectionError);
                }
            });
        }

        public async Task<IList<Order>> GetOrdersAsync()
        {
            return await StartTaskAfterDelay(2000, () =>
            {
                var statuses = new[] {OrderStatus.Planned, OrderStatus.ShopConfirmed, OrderStatus.FullyConfirmed};
                var result = new List<Order>();

                // The index is appended as text, giving numbers "1245150" through "12451519"; for
                // example, i = 7 gives "1245157".
                for (var i = 0; i < 20; i++)
                {
                    // FinishTime falls 0 to 599 seconds from now, and Status is one of the three
                    // statuses, chosen uniformly.
                    var order = new Order
                    {
                        Id = Guid.NewGuid(),
                        OrderNumber = "124515" + i,
                        FinishTime = DateTime.Now.AddSeconds(_Random.Next(600)),
                        Status = statuses[_Random.Next(statuses.Count())],
                    };

                    // Next(1, 6) yields 1 to 5 products. The third constructor argument, Next(1,
                    // 5), is 1 to 4.
                    var productsCount = _Random.Next(1, 6);
                    for (var j = 0; j < productsCount; j++)
                    {
                        var product = new Product(Guid.NewGuid(), "31231" + j, _Random.Next(1, 5))
                        {
                            Color = Colors[_Random.Next(Colors.Count)],
                            Size = Sizes[_Random.Next(Sizes.Count)]
                        };
                        order.Products.Add(product);
                    }

                    result.Add(order);
                }

                return result;
            });
        }

        public Task<Order> GetOrderInfo(Guid orderId)
        {
            return StartTaskAfterDelay(2000, () =>
            {
                // Builds one order the same way as a single entry of GetOrdersAsync, with a fresh
                // Id and the fixed number "124515".
                var statuses = new[] {OrderStatus.Planned, OrderStatus.ShopConfirmed, OrderStatus.FullyConfirmed};
                var order = new Order
                {
                    Id = Guid.NewGuid(),
                    OrderNumber = "124515",
                    FinishTime = DateTime.Now.AddSeconds(_Random.Next(600)),
                    Status = statuses[_Random.Next(statuses.Count())],
                };

                var productsCount = _Random.Next(1, 6);
                for (var j = 0; j < productsCount; j++)
                {
                    var product = new Product(Guid.NewGuid(), "31231" + j, _Random.Next(1, 5))
                    {
                        Color = Colors[_Random.Next(Colors.Count)],
                        Size = Sizes[_Random.Next(Sizes.Count)]
                    };
                    order.Products.Add(product);
                }

                return order;
            });
        }

        public Task SetOrderStatus(Order order, OrderStatus newStatus)
        {
            // Completes after the delay without changing the order that was passed in.
            return StartTaskAfterDelay(2000, () => { });
        }

        public Task RegisterForPushNotifications(string platformKey, string deviceToken)
        {
            return StartTaskAfterDelay(200, () => { });
        }

        public Task ResetNotificationNumber()
        {
            return StartTaskAfterDelay(200, () => { });
        }

        public async Task SignOut()
        {
            _CurrentValues.Settings.UserProfileToken = null;
            _CurrentValues.Settings.UserId = null;
            _CurrentValues.SaveSettings(_CurrentValues.Settings);
        }

        /// <summary>
        /// Waits first, then invokes the callback; the callback's result or exception becomes the
        /// outcome of the task.
        /// </summary>
        private async Task<T> StartTaskAfterDelay<T>(int delayMs, Func<T> task)
        {
            await Task.Delay(delayMs);
            return task();
        }

        private async Task StartTaskAfterDelay(int delayMs, Action task)
        {
            // Adapts an Action to the generic overload by returning a throwaway object, so both
            // overloads share one delay path.
            await StartTaskAfterDelay(delayMs, () => { task(); return new object(); });
        }
    }
}
