namespace KrakenV3ProCFU
{
}
