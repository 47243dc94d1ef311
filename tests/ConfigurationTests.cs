/*
 * Pins two configuration constants. The current version string must equal the assembly's product
 * attribute, and the assemblies trace path must be the trace path plus "\Assemblies", which in
 * turn lies under the program path.
 */
using Siemens.Welrator.Hmi.Utah;
using Xunit;

public class ConfigurationTests
{
	[Fact]
	public void CurrentVersionIsTheAssemblyProduct()
	{
		var product = (System.Reflection.AssemblyProductAttribute)System.Attribute.GetCustomAttribute(
			typeof(WinCCConfiguration).Assembly, typeof(System.Reflection.AssemblyProductAttribute));
		Assert.Equal(product.Product, WinCCConfiguration.WinCCFlexibleCurrentVersion);
	}

	[Fact]
	public void AssembliesTraceKeyLiesUnderTheTraceKey()
	{
		Assert.Equal(WinCCConfiguration.RegKeyTraceRegistryPath + @"\Assemblies", WinCCConfiguration.RegKeyAssembliesRegistryPath);
		Assert.StartsWith(WinCCConfiguration.RegKey_UtahProgramRegistryPath + @"\", WinCCConfiguration.RegKeyTraceRegistryPath);
	}
}
