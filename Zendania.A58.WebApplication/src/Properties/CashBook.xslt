<?xml version="1.0" encoding="utf-8"?>
<!-- cashbooks.csv of the GoBD export: one line per cash book, columns as declared in Index.xml. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="text" />
  <xsl:template match="/CashBooks">
    <xsl:for-each select="CashBook">
      <xsl:value-of select="Id" />;<xsl:call-template name="text"><xsl:with-param name="value" select="Label" /></xsl:call-template>;<xsl:call-template name="text"><xsl:with-param name="value" select="Description" /></xsl:call-template>;<xsl:value-of select="FinancialAccount" />;<xsl:value-of select="DefaultCounterAccount" />;<xsl:value-of select="AccountSystemType" />;<xsl:value-of select="substring(OpeningBalanceDate, 1, 10)" />;<xsl:value-of select="OpeningBalance" />;<xsl:value-of select="IsArchived" /><xsl:text>&#13;&#10;</xsl:text>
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
