using DevExpress.XtraEditors;
using NUnit.Framework;
using Quarovan.Standard.Forms.DExpress.ComponentWrappers;

namespace Quarovan.Dam.Tests.StandardForms
{
    [TestFixture]
    public class BindingRegistrationTests
    {
        /// <summary>
        /// An editor with no binding of its own (a picture editor) is bound by the base binding of
        /// the DevExpress editors.
        /// </summary>
        [Test]
        public void EditorWithoutOwnBindingGetsTheBaseControlBinding()
        {
            using (var pictureEdit = new PictureEdit())
            {
                Assert.IsInstanceOf<BaseControlBinding>(BindingRegistration.GetBinding(pictureEdit));
            }
        }
    }
}
