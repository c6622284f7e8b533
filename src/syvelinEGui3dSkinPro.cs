public enum syvelinEGui3dSkinPro
{
	Unknown,
	Eve,
	Quadera,
	Daltenia,
	Bravotro,
	GalteNex,
	TecnoSpa
}
