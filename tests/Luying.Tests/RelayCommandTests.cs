using System.Collections.Generic;
using Lys;
using Xunit;

namespace Luying.Tests
{
    public class RelayCommandTests
    {
        /// <summary>
        /// The tab close button's command: it runs its action and asks its predicate.
        /// </summary>
        [Fact]
        public void Runs_its_action_and_honours_CanExecute()
        {
            List<object> zixing = new List<object>();
            RelayCommand m = new RelayCommand(p => zixing.Add(p), p => p is string);
            Assert.True(m.CanExecute("页"));
            Assert.False(m.CanExecute(null));
            m.Execute("页");
            Assert.Equal(new object[] { "页" }, zixing);
            Assert.True(new RelayCommand(p => { }).CanExecute(null));
        }
    }
}
