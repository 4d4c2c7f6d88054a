using System.IO.Packaging;
using System.Windows;
using System.Windows.Markup;

namespace TAFactory.IconPack
{
}
