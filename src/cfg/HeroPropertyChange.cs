/*
 * Three fractional changes, read with pop_float in field order and stored as doubles.
 */
namespace cfg
{

public class HeroPropertyChange
{
public double bingliChange;
public double wuliChange;
public double zhiliChange;
public HeroPropertyChange(Share.Octets oc)
{
bingliChange = oc.pop_float();
wuliChange = oc.pop_float();
zhiliChange = oc.pop_float();
}

}

}
