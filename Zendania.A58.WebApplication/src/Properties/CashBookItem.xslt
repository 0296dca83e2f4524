<?xml version="1.0" encoding="utf-8"?>
<!-- cashbookitems.csv of the GoBD export: one line per cash book item, columns as declared in Index.xml. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="text" />
  <xsl:template match="/CashBookItems">
    <xsl:for-each select="CashBookItem">
      <xsl:value-of select="CashBookId" />;<xsl:value-of select="SerialNumber" />;<xsl:value-of select="substring(BookingDate, 1, 10)" />;<xsl:call-template name="text"><xsl:with-param name="value" select="Reference" /></xsl:call-template>;<xsl:value-of select="Value" />;<xsl:call-template name="text"><xsl:with-param name="value" select="Description" /></xsl:call-template>;<xsl:value-of select="CounterAccount" />;<xsl:value-of select="ValueAddedTaxKey" />;<xsl:value-of select="CostCentre_1" />;<xsl:value-of select="CostCentre_2" />;<xsl:call-template name="text"><xsl:with-param name="value" select="InvoiceNumber" /></xsl:call-template>;<xsl:value-of select="substring(DeliveryDate, 1, 10)" />;<xsl:call-template name="text"><xsl:with-param name="value" select="Note" /></xsl:call-template>;<xsl:value-of select="IsFixed" />;<xsl:value-of select="IsDeleted" />;<xsl:value-of select="CanceledId" />;<xsl:if test="Voucher/Id">documents\<xsl:value-of select="translate(Voucher/Id, '-', '')" />_<xsl:value-of select="Voucher/Name" /></xsl:if><xsl:text>&#13;&#10;</xsl:text>
    </xsl:for-each>
  </xsl:template>
  <!-- A text value in quotes, inner quotes doubled. -->
  <xsl:template name="text">
    <xsl:param name="value" />
    <xsl:text>"</xsl:text>
    <xsl:call-template name="quote"><xsl:with-param name="value" select="$value" /></xsl:call-template>
    <xsl:text>"</xsl:text>
  </xsl:template>
  <xsl:template name="quote">
    <xsl:param name="value" />
    <xsl:choose>
      <xsl:when test="contains($value, &apos;&quot;&apos;)">
        <xsl:value-of select="substring-before($value, &apos;&quot;&apos;)" /><xsl:text>""</xsl:text>
        <xsl:call-template name="quote"><xsl:with-param name="value" select="substring-after($value, &apos;&quot;&apos;)" /></xsl:call-template>
      </xsl:when>
      <xsl:otherwise><xsl:value-of select="$value" /></xsl:otherwise>
    </xsl:choose>
  </xsl:template>
</xsl:stylesheet>
